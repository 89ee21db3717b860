/*
 * Builds a UI Event from a shared event by assigning each field across one to one. When the event
 * has a free-text date but no normalized date, it then derives the normalized date from that text.
 */
using System;
using Ancestry.PersonModel;
using FTM.UI.Models;
using MyFamily.Shared.Translators;
using Event = FTM.UI.Models.Event;

namespace FTM.UI.Translators
{
    public class EventTranslator : EntityMapperTranslator<Event, Ancestry.PersonModel.Event>
    {
        protected override Ancestry.PersonModel.Event BusinessToOther(IEntityTranslatorService service, Event value)
        {
            throw new NotImplementedException();
        }

        protected override Event OtherToBusiness(IEntityTranslatorService service, Ancestry.PersonModel.Event value)
        {
            var retval = new Event
            {
                AlternateSource = value.AlternateSource,
                Confidence = value.Confidence,
                Date = value.Date,
                Description = value.Description,
                Details = value.Details,
                EnhancedDate = value.EnhancedDate,
                Evidence = value.Evidence,
                Id = value.Id,
                Media = value.Media,
                NormalizedDate = value.NormalizedDate,
                NormalizedEndDate = value.NormalizedEndDate,
                NormalizedPlace = value.NormalizedPlace,
                NormalizedPlaces = value.NormalizedPlaces,
                Place = value.Place,
                Priority = value.Priority,
                Quality = value.Quality,
                TargetGid = value.TargetGid,
                Title = value.Title,
                Type = value.Type,
                TypeString = value.TypeString
            };

            // An existing normalized date is always kept. A null or empty Date leaves
            // NormalizedDate null, because there is nothing to parse.
            if (!String.IsNullOrEmpty(retval.Date) && retval.NormalizedDate == null)
            {
                // Any exception from either NormalizedDate constructor is swallowed. The event
                // then keeps a null NormalizedDate instead of failing the whole translation.
                try
                {
                    DateTime dt;
                    // TryParse uses the current culture. Text it accepts is wrapped as a DateTime.
                    // Text it rejects is handed to the string constructor exactly as written.
                    retval.NormalizedDate = DateTime.TryParse(retval.Date, out dt)
                        ? new NormalizedDate(dt)
                        : new NormalizedDate(retval.Date);
                }
                catch { }
            }

            return retval;
        }
    }
}
