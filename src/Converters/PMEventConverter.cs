/*
 * Turns a person-model event into display text for WPF bindings, chosen by a mode string passed as
 * the converter parameter. Both the single-value and the multi-value entry points go through one
 * multi-value Convert. Its first value is the event and its optional second value is the container
 * used to look up a target person. Modes cover a localized type label, a status, a formatted date,
 * a place, a target person's name with or without an ID, and a general summary. The summary is
 * built by calling Convert again in the Date and Place modes. Neither ConvertBack direction
 * produces a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;
using Ancestry.PersonModel;
using Container = Ancestry.PersonModel.Container;
using MyFamily.Shared.Properties;
using MyFamily.Shared;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a single event, or an event plus a container, into a string; one instance can be
    /// used as either an IValueConverter or an IMultiValueConverter.
    /// </summary>
    [ValueConversion(typeof(Ancestry.PersonModel.Event), typeof(string), ParameterType = typeof(string))]
    public class PMEventConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Mode keys expected in the converter parameter; General has no case of its own and is
        /// served by the switch's default branch, as is any unrecognized string.
        /// </summary>
        public const string General = "G";
        public const string Label = "L";
        public const string Status = "S";
        public const string Date = "D";
        public const string Place = "P";
        public const string Target = "T";
        public const string TargetWithId = "TID";

        /// <summary>
        /// Wraps the event in a two-element array with a null container, so the Target and
        /// TargetWithId modes here always fall back to returning the event object itself, since
        /// GetPerson returns null without a container.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(new object[] {value, null}, targetType, parameter, culture);
        }

        /// <summary>
        /// Returning UnsetValue tells the binding engine there is no value to write back, so edits
        /// never flow back to the event.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Expects at least two entries in values, since index 1 is read unconditionally. A value
        /// that is not an Event is returned unchanged whatever the mode, and the second value is
        /// ignored if it is not a Container.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string parameter selects the General summary.
            var mode = parameter as string ?? General;
            var evt = values[0] as Ancestry.PersonModel.Event;
            var container = values[1] as Ancestry.PersonModel.Container;

            if (evt != null)
            {
                switch (mode)
                {
                    case Label:
                        return GetLabel(evt);

                    // Takes the first detail whose Type is exactly "Status" and hands its value,
                    // or null when there are no details or no match, to
                    // FamilySearchStatusConverter for the final display value.
                    case Status:
                        string status = null;
                        if (evt.Details != null)
                        {
                            status = evt.Details.Where(d => d.Type == "Status").Select(d => d.Value)
                            .FirstOrDefault();
                        }
                        return new FamilySearchStatusConverter().Convert(status, targetType, parameter, culture);

                    // A normalized date wins over the raw text: its year, month and day are
                    // encoded with SDNDate.Encode and rendered through Date.CreateInstance.
                    // Otherwise the raw Date string is returned, which may be null.
                    case Date:
                        if (evt.NormalizedDate != null)
                        {
                            return (MyFamily.Shared.Date.CreateInstance(SDNDate.Encode(evt.NormalizedDate.Year, evt.NormalizedDate.Month, evt.NormalizedDate.Day))).ToString();
                        }
                        // The exact, case-sensitive raw value "BIC" is shown as the localized
                        // GlobalStrings.FamilySearchBornInTheCovenant text instead.
                        if (evt.Date != null && evt.Date.Equals("BIC"))
                        {
                            return GlobalStrings.FamilySearchBornInTheCovenant;
                        }
                        return evt.Date;

                    case Place:
                        // A null place becomes an empty string, so this mode never yields null for
                        // an event.
                        return (evt.Place ?? string.Empty);
                    // When the container is missing or has no person for TargetGid, or the name is
                    // empty, the event itself is returned instead of a string.
                    case Target:
                        var name = GetPerson(container, evt.TargetGid, culture);

                        return string.IsNullOrEmpty(name) ? values[0] : name;
                    // Same fallback as Target, but a non-empty ID from PMPersonConverter is
                    // appended after the name.
                    case TargetWithId:
                        var targetId = GetPerson(container, evt.TargetGid, culture, true);

                        return string.IsNullOrEmpty(targetId) ? values[0] : targetId;
                    // The emptiness checks use the raw Date text, so an event with a
                    // NormalizedDate but an empty Date string shows no date here. The Date and
                    // Place pieces are produced by recursive calls through the single-value
                    // Convert.
                    default:
                        var str = string.Empty;
                        if (!string.IsNullOrEmpty(evt.Date) && !string.IsNullOrEmpty(evt.Place))
						{
                            // Both parts present, for example Date "1900" and Place "Boston": each
                            // is converted first and then placed into the GeneralEventFormat
                            // resource string.
                            str = string.Format(FTM.UI.Properties.Resources.GeneralEventFormat,
                                Convert(evt, targetType, Date, culture), Convert(evt, targetType, Place, culture));
                        }
                        else if (!string.IsNullOrEmpty(evt.Date))
						{
                            str = (string)Convert(evt, targetType, Date, culture);
                        }
                        else if (evt.Place != null)
						{
                            str = (string)Convert(evt, targetType, Place, culture);
                        }
                        // The description is appended last and gets a "; " separator only when a
                        // date or place was written. For example, place "Boston" plus description
                        // "Farmer" gives "Boston; Farmer", while a description alone is returned
                        // bare.
                        if (!string.IsNullOrEmpty(evt.Description))
                        {
                            if (str != string.Empty)
                                str += "; ";
                            str += evt.Description;
                        }
                        return str;
                }
            }
            // Non-event inputs pass through untouched, so a binding still shows whatever value it
            // supplied.
            return values[0];
        }

        /// <summary>
        /// Multi-binding write-back is not supported at all, unlike the single-value ConvertBack,
        /// which quietly returns UnsetValue.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Resolves targetGid through the container and formats the person with PMPersonConverter.
        /// It returns null when there is no container, no person or an empty name, and callers
        /// treat null as the signal to fall back to the event.
        /// </summary>
        private static string GetPerson(Container container, GID targetGid, CultureInfo culture, bool withId = false)
        {
            if (container == null)
                return null;
            
            var person = container.GetPerson(targetGid);
            
            if (person == null)
                return null;

            var converter = new PMPersonConverter();
            // The parameter is null here, which selects PMPersonConverter's default rendering,
            // treated as the person's name.
            var name = converter.Convert(person, typeof (string), null, culture).ToString();
            if (string.IsNullOrEmpty(name))
                return null;
            
            // With withId set, the result looks like "Name   FSID: X", with three spaces before
            // FSID. An empty ID leaves just the name.
            if (withId)
            {
                var fsId = converter.Convert(person, typeof (String), "ID", culture).ToString();
                if (!string.IsNullOrEmpty(fsId))
                    return string.Format("{0}   FSID: {1}", name, fsId);
            }

            return name;
        }

        /// <summary>
        /// Looks up the event type in map and uses the first tuple item, the full label. Types not
        /// in the table fall back to the event's own Title, which may be null.
        /// </summary>
        private string GetLabel(Event evt)
        {
            if (map.ContainsKey(evt.Type))
            {
                return map[evt.Type].Item1;
            }

            return evt.Title;
        }

        /// <summary>
        /// Three-string tuple whose constructor parameters are named full, short and abbr; only
        /// Item1 is read in this class.
        /// </summary>
        private class FTL : Tuple<string, string, string>
        {
            public FTL(string full, string @short, string abbr) : base(full, @short, abbr)
            {
            }
        }

        /// <summary>
        /// Per-instance table from event type to localized label resources, built each time a
        /// converter is created. The dictionary initializer throws if the same EventType key is
        /// ever listed twice, so each type may appear only once.
        /// </summary>
        private Dictionary<EventType, Tuple<string, string, string>> map = new Dictionary<EventType, Tuple<string, string, string>>
        {
            {EventType.ADDR, new FTL(Resources.FactLabel_ADDR, Resources.FactLabel_ADDR_Short, Resources.FactLabel_ADDR_Abbrev)},
            {EventType.ADOP, new FTL(Resources.FactLabel_ADOP, Resources.FactLabel_ADOP_Short, Resources.FactLabel_ADOP_Abbrev)},
            {EventType.CHRA, new FTL(Resources.FactLabel_CHRA, Resources.FactLabel_CHRA_Short, Resources.FactLabel_CHRA_Abbrev)},
            {EventType.ALIA, new FTL(Resources.FactLabel_ALIA, Resources.FactLabel_ALIA_Short, Resources.FactLabel_ALIA_Abbrev)},
            {EventType.ANUL, new FTL(Resources.FactLabel_ANUL, Resources.FactLabel_ANUL_Short, Resources.FactLabel_ANUL_Abbrev)},
            {EventType.ARVL, new FTL(Resources.FactLabel_ARVL, Resources.FactLabel_ARVL_Short, Resources.FactLabel_ARVL_Abbrev)},
            {EventType.BAPM, new FTL(Resources.FactLabel_BAPM, Resources.FactLabel_BAPM_Short, Resources.FactLabel_BAPM_Abbrev)},
            {EventType.BAPL, new FTL(Resources.FactLabel_BAPL, Resources.FactLabel_BAPL_Short, Resources.FactLabel_BAPL_Abbrev)},
            {EventType.BARM, new FTL(Resources.FactLabel_BARM, Resources.FactLabel_BARM_Short, Resources.FactLabel_BARM_Abbrev)},
            {EventType.BASM, new FTL(Resources.FactLabel_BASM, Resources.FactLabel_BASM_Short, Resources.FactLabel_BASM_Abbrev)},
            {EventType.BIRT, new FTL(Resources.FactLabel_BIRT, Resources.FactLabel_BIRT_Short, Resources.FactLabel_BIRT_Abbrev)},
            {EventType.BLES, new FTL(Resources.FactLabel_BLES, Resources.FactLabel_BLES_Short, Resources.FactLabel_BLES_Abbrev)},
            {EventType.BURI, new FTL(Resources.FactLabel_BURI, Resources.FactLabel_BURI_Short, Resources.FactLabel_BURI_Abbrev)},
            {EventType.CAST, new FTL(Resources.FactLabel_CAST, Resources.FactLabel_CAST_Short, Resources.FactLabel_CAST_Abbrev)},
            {EventType.DCAUSE, new FTL(Resources.FactLabel__DCAUSE, Resources.FactLabel__DCAUSE_Short, Resources.FactLabel__DCAUSE_Abbrev)},
            {EventType.CENS, new FTL(Resources.FactLabel_CENS, Resources.FactLabel_CENS_Short, Resources.FactLabel_CENS_Abbrev)},
            {EventType.CHR, new FTL(Resources.FactLabel_CHR, Resources.FactLabel_CHR_Short, Resources.FactLabel_CHR_Abbrev)},
            {EventType.CIRC, new FTL(Resources.FactLabel__CIRC, Resources.FactLabel__CIRC_Short, Resources.FactLabel__CIRC)},
            {EventType.CONF, new FTL(Resources.FactLabel_CONF, Resources.FactLabel_CONF_Short, Resources.FactLabel_CONF_Abbrev)},
            {EventType.CONL, new FTL(Resources.FactLabel_CONL, Resources.FactLabel_CONL_Short, Resources.FactLabel_CONL_Abbrev)},
            {EventType.CREM, new FTL(Resources.FactLabel_CREM, Resources.FactLabel_CREM_Short, Resources.FactLabel_CREM_Abbrev)},
            {EventType.DEAT, new FTL(Resources.FactLabel_DEAT, Resources.FactLabel_DEAT_Short, Resources.FactLabel_DEAT_Abbrev)},
            {EventType.DEG, new FTL(Resources.FactLabel__DEG, Resources.FactLabel__DEG_Short, Resources.FactLabel__DEG_Abbrev)},
            {EventType.DPRT, new FTL(Resources.FactLabel_DPRT, Resources.FactLabel_DPRT_Short, Resources.FactLabel_DPRT_Abbrev)},
            {EventType.DSCR, new FTL(Resources.FactLabel_DSCR, Resources.FactLabel_DSCR_Short, Resources.FactLabel_DSCR_Abbrev)},
            {EventType.DEST, new FTL(Resources.FactLabel__DEST, Resources.FactLabel__DEST_Short, Resources.FactLabel__DEST_Abbrev)},
            {EventType.DIV, new FTL(Resources.FactLabel_DIV, Resources.FactLabel_DIV_Short, Resources.FactLabel_DIV_Abbrev)},
            {EventType.DIVF, new FTL(Resources.FactLabel_DIVF, Resources.FactLabel_DIVF_Short, Resources.FactLabel_DIVF_Abbrev)},
            {EventType.DNA, new FTL(Resources.FactLabel__DNA, Resources.FactLabel__DNA_Short, Resources.FactLabel__DNA_Abbrev)},
            {EventType.EDUC, new FTL(Resources.FactLabel_EDUC, Resources.FactLabel_EDUC_Short, Resources.FactLabel_EDUC_Abbrev)},
            {EventType.ELEC, new FTL(Resources.FactLabel__ELEC, Resources.FactLabel__ELEC_Short, Resources.FactLabel__ELEC_Abbrev)},
            {EventType.EMAIL, new FTL(Resources.FactLabel_EMAIL, Resources.FactLabel_EMAIL_Short, Resources.FactLabel_EMAIL_Abbrev)},
            {EventType.EMIG, new FTL(Resources.FactLabel_EMIG, Resources.FactLabel_EMIG_Short, Resources.FactLabel_EMIG_Abbrev)},
            {EventType.EMPLOY, new FTL(Resources.FactLabel__EMPLOY, Resources.FactLabel__EMPLOY_Short, Resources.FactLabel__EMPLOY_Abbrev)},
            {EventType.ENDL, new FTL(Resources.FactLabel_ENDL, Resources.FactLabel_ENDL_Short, Resources.FactLabel_ENDL_Abbrev)},
            {EventType.ENGA, new FTL(Resources.FactLabel_ENGA, Resources.FactLabel_ENGA_Short, Resources.FactLabel_ENGA_Abbrev)},
            {EventType.EXCM, new FTL(Resources.FactLabel__EXCM, Resources.FactLabel__EXCM_Short, Resources.FactLabel__EXCM_Abbrev)},
            {EventType.FCOM, new FTL(Resources.FactLabel_FCOM, Resources.FactLabel_FCOM_Short, Resources.FactLabel_FCOM_Abbrev)},
            {EventType.FUN, new FTL(Resources.FactLabel__FUN, Resources.FactLabel__FUN_Short, Resources.FactLabel__FUN_Abbrev)},
            {EventType.GRAD, new FTL(Resources.FactLabel_GRAD, Resources.FactLabel_GRAD_Short, Resources.FactLabel_GRAD_Abbrev)},
            {EventType.HEIG, new FTL(Resources.FactLabel__HEIG, Resources.FactLabel__HEIG_Short, Resources.FactLabel__HEIG_Abbrev)},
            {EventType.IMMI, new FTL(Resources.FactLabel_IMMI, Resources.FactLabel_IMMI_Short, Resources.FactLabel_IMMI_Abbrev)},
            {EventType.INIT, new FTL(Resources.FactLabel__INIT, Resources.FactLabel__INIT_Short, Resources.FactLabel__INIT_Abbrev)},
            {EventType.MARR, new FTL(Resources.FactLabel_MARR, Resources.FactLabel_MARR_Short, Resources.FactLabel_MARR_Abbrev)},
            {EventType.MARB, new FTL(Resources.FactLabel_MARB, Resources.FactLabel_MARB_Short, Resources.FactLabel_MARB_Abbrev)},
            {EventType.MARC, new FTL(Resources.FactLabel_MARC, Resources.FactLabel_MARC_Short, Resources.FactLabel_MARC_Abbrev)},
            {EventType.MARL, new FTL(Resources.FactLabel_MARL, Resources.FactLabel_MARL_Short, Resources.FactLabel_MARL_Abbrev)},
            {EventType.MARS, new FTL(Resources.FactLabel_MARS, Resources.FactLabel_MARS_Short, Resources.FactLabel_MARS_Abbrev)},
            {EventType.MDCL, new FTL(Resources.FactLabel__MDCL, Resources.FactLabel__MDCL_Short, Resources.FactLabel__MDCL_Abbrev)},
            {EventType.MILT, new FTL(Resources.FactLabel__MILT, Resources.FactLabel__MILT_Short, Resources.FactLabel__MILT_Abbrev)},
            {EventType.MILTID, new FTL(Resources.FactLabel__MILTID, Resources.FactLabel__MILTID_Short, Resources.FactLabel__MILTID)},
            {EventType.MISN, new FTL(Resources.FactLabel__MISN, Resources.FactLabel__MISN_Short, Resources.FactLabel__MISN_Abbrev)},
            {EventType.NAMS, new FTL(Resources.FactLabel__NAMS, Resources.FactLabel__NAMS_Short, Resources.FactLabel__NAMS_Abbrev)},
            {EventType.NATI, new FTL(Resources.FactLabel_NATI, Resources.FactLabel_NATI_Short, Resources.FactLabel_NATI_Abbrev)},
            {EventType.NATU, new FTL(Resources.FactLabel_NATU, Resources.FactLabel_NATU_Short, Resources.FactLabel_NATU_Abbrev)},
            {EventType.OCCU, new FTL(Resources.FactLabel_OCCU, Resources.FactLabel_OCCU_Short, Resources.FactLabel_OCCU_Abbrev)},
            {EventType.ORDI, new FTL(Resources.FactLabel__ORDI, Resources.FactLabel__ORDI_Short, Resources.FactLabel__ORDI_Abbrev)},
            {EventType.ORDN, new FTL(Resources.FactLabel_ORDN, Resources.FactLabel_ORDN_Short, Resources.FactLabel_ORDN_Abbrev)},
            {EventType.ORIG, new FTL(Resources.FactLabel__ORIG, Resources.FactLabel__ORIG_Short, Resources.FactLabel__ORIG_Abbrev)},
            {EventType.PHON, new FTL(Resources.FactLabel_PHON, Resources.FactLabel_PHON_Short, Resources.FactLabel_PHON_Abbrev)},
            {EventType.PROB, new FTL(Resources.FactLabel_PROB, Resources.FactLabel_PROB_Short, Resources.FactLabel_PROB_Abbrev)},
            {EventType.PROP, new FTL(Resources.FactLabel_PROP, Resources.FactLabel_PROP_Short, Resources.FactLabel_PROP_Abbrev)},
            {EventType.RELI, new FTL(Resources.FactLabel_RELI, Resources.FactLabel_RELI_Short, Resources.FactLabel_RELI_Abbrev)},
            {EventType.RESI, new FTL(Resources.FactLabel_RESI, Resources.FactLabel_RESI_Short, Resources.FactLabel_RESI_Abbrev)},
            {EventType.RETI, new FTL(Resources.FactLabel_RETI, Resources.FactLabel_RETI_Short, Resources.FactLabel_RETI_Abbrev)},
            {EventType.SLGC, new FTL(Resources.FactLabel_SLGC, Resources.FactLabel_SLGC_Short, Resources.FactLabel_SLGC_Abbrev)},
            {EventType.SLGS, new FTL(Resources.FactLabel_SLGS, Resources.FactLabel_SLGS_Short, Resources.FactLabel_SLGS_Abbrev)},
            {EventType.SEPR, new FTL(Resources.FactLabel__SEPR, Resources.FactLabel__SEPR_Short, Resources.FactLabel__SEPR_Abbrev)},
            {EventType.SSN, new FTL(Resources.FactLabel_SSN, Resources.FactLabel_SSN_Short, Resources.FactLabel_SSN_Abbrev)},
            {EventType.TITL, new FTL(Resources.FactLabel_TITL, Resources.FactLabel_TITL_Short, Resources.FactLabel_TITL_Abbrev)},
            {EventType.WEB, new FTL(Resources.FactLabel__WEB, Resources.FactLabel__WEB_Short, Resources.FactLabel__WEB_Abbrev)},
            {EventType.WEIG, new FTL(Resources.FactLabel__WEIG, Resources.FactLabel__WEIG_Short, Resources.FactLabel__WEIG_Abbrev)},
            {EventType.WILL, new FTL(Resources.FactLabel_WILL, Resources.FactLabel_WILL_Short, Resources.FactLabel_WILL_Abbrev)}
        };
    }
}
