/*
 * UI-layer container type that adds nothing to the service container it extends.
 */
using Ancestry.PersonModel;
using FTM.Data;
using FTM.Services;
using FTM.Services.FamilySearch;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PersonModel = Ancestry.PersonModel;

namespace FTM.UI.Models
{
    public class Container : FTM.Services.Container
    { }
}
