/*
 * Converts a shared record container into the UI container model. Each person goes through the
 * translator service, so the container ends up holding UI Person objects. Citations, media,
 * repositories, sources and trees are assigned across unchanged.
 */
using System;
using System.Linq;
using Ancestry.PersonModel;
using FTM.Services;
using FTM.UI.Models;
using MyFamily.Shared.Translators;

namespace FTM.UI.Translators
{
    public class ContainerTranslator : EntityMapperTranslator<Models.Container, Ancestry.PersonModel.Container>
    {
        protected override Ancestry.PersonModel.Container BusinessToOther(IEntityTranslatorService service, Models.Container value)
        {
            // Do not think we actually use this.
            throw new NotImplementedException();
        }

        protected override Models.Container OtherToBusiness(IEntityTranslatorService service, Ancestry.PersonModel.Container value)
        {
            // ToArray runs every person translation at once, before the container is built. The UI
            // persons must be assignable to the shared Person type, because that is the type the
            // set holds.
            return new Models.Container
            {
                Citations = value.Citations,
                Media = value.Media,
                Persons = new Set<Ancestry.PersonModel.Person>(
                    value.Persons
                        .Select(service.Translate<Models.Person>).ToArray()),
                Repositories = value.Repositories,
                Sources = value.Sources,
                Trees = value.Trees
            };
        }
    }
}
