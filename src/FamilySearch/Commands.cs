/*
 * The wizard's own routed commands; ConnectPersonWindow binds them to its search handlers.
 */
using System.Windows.Input;

namespace FTM.UI.FamilySearch
{
    public static class Commands
    {
        /// <summary>
        /// Searches FamilySearch with the details of the person being connected.
        /// </summary>
        public static readonly RoutedUICommand FindPersonByCriteria =
            new RoutedUICommand("Find Person By Criteria", nameof(FindPersonByCriteria), typeof(Commands));

        /// <summary>
        /// Searches FamilySearch for the id given as the command parameter.
        /// </summary>
        public static readonly RoutedUICommand FindPersonById =
            new RoutedUICommand("Find Person By ID", nameof(FindPersonById), typeof(Commands));
    }
}
