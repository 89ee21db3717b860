/*
 * Stand-in for the outside assembly FTM.Services: the service-layer container and FamilySearch
 * person, which add nothing to the shared person model.
 */
namespace FTM.Services
{
    public class Container : Ancestry.PersonModel.Container
    {
    }
}

namespace FTM.Services.FamilySearch
{
    public class FsPerson : Ancestry.PersonModel.Person
    {
    }
}
