/*
 * Assigns each fact item a FactGroup as its group name, so a grouped collection view splits the
 * facts into personal, family and other sections.
 */
using System.ComponentModel;
using System.Globalization;
using Ancestry.PersonModel;
using FTM.Data;

namespace FTM.UI.FamilySearch
{
    /// <summary>
    /// Group name generator for Ordinance collection fact data
    /// </summary>
    internal class FactGroupDescription : GroupDescription
    {
        public override object GroupNameFromItem(object item, int level, CultureInfo culture)
        {
            // Names, genders and events are Personal, and family relations are Family. Anything
            // else, including null, is Other.
            if (item is Name || item is Gender || item is Event)
            {
                return FactGroup.Personal;
            }
            if (item is FamilyRelation)
            {
                return FactGroup.Family;
            }
            return FactGroup.Other;
        }
    }
}
