/*
 * Enumerations for connecting or creating a person, grouping facts, and a loading, loaded or
 * failed state.
 */
namespace FTM.UI.FamilySearch
{
    public enum ConnectPersonState
    {
        Connect,
        Create
    }

    internal enum FactGroup
    {
        Personal,
        Family,
        Other
    }

    public enum LoadingState
    {
        Loading,
        Value,
        Error
    }
}
