/*
 * Builds a UI Person from a shared person by assigning its fields across. Its events are passed
 * one by one through the translator service, so each one becomes a UI Event carrying a Status.
 * Names, genders, family and relations are not converted.
 */
using System.Collections.Generic;
using System.Linq;
using Ancestry.PersonModel;
using FTM.Services;
using FTM.UI.Models;
using MyFamily.Shared.Translators;
using Event = FTM.UI.Models.Event;
using Person = FTM.UI.Models.Person;

namespace FTM.UI.Translators
{
    public class PersonTranslator : EntityMapperTranslator<Person, Ancestry.PersonModel.Person>
    {
        protected override Ancestry.PersonModel.Person BusinessToOther(IEntityTranslatorService service, Person value)
        {
            // Do not think we actually use this.
            throw new System.NotImplementedException();
        }

        protected override Person OtherToBusiness(IEntityTranslatorService service, Ancestry.PersonModel.Person value)
        {
            // The List constructor enumerates the lazy Select at once, so every event is
            // translated while the person is built, not later when Events is read. A null Events
            // collection makes Select throw.
            return new Person
            {
                Confidence = value.Confidence,
                CreatedDate = value.CreatedDate,
                Events = new List<Ancestry.PersonModel.Event>(value.Events.Select(service.Translate<Event>)),
                Evidence = value.Evidence,
                Family = value.Family,
                Genders = value.Genders,
                Gid = value.Gid,
                Identifiers = value.Identifiers,
                IsLiving = value.IsLiving,
                Issues = value.Issues,
                Media = value.Media,
                ModifiedDate = value.ModifiedDate,
                Names = value.Names,
                PrimaryPhotoId = value.PrimaryPhotoId,
                PrimaryPhotoMediaPointer = value.PrimaryPhotoMediaPointer,
                Quality = value.Quality,
                Relations = value.Relations
            };
        }
    }
}
