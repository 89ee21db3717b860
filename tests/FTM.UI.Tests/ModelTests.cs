/*
 * Checks two derived properties of the UI models. Event.Status is read from the event's Details.
 * Person.Facts gathers a person's names, genders, events and family relations in a fixed order and
 * without repeats.
 */
using System.Collections.Generic;
using Ancestry.PersonModel;
using Xunit;

namespace FTM.UI.Tests
{
    public class ModelTests
    {
        [Fact]
        public void EventStatus_IsNullWithoutDetails_EmptyWithoutAStatusDetail_ElseTheFirstStatusValue()
        {
            var note = new Detail { Type = "Note", Value = "n" };
            var status = new Detail { Type = "Status", Value = "Completed" };

            // No Details list at all gives null, while a list that lacks a Status detail gives an
            // empty string, so the two cases stay distinct.
            Assert.Null(new Models.Event().Status);
            Assert.Equal(string.Empty, new Models.Event { Details = new List<Detail> { note } }.Status);
            // Because the note comes before the status, this shows that the lookup goes by Type
            // and not by position.
            Assert.Equal("Completed", new Models.Event { Details = new List<Detail> { note, status } }.Status);
        }

        [Fact]
        public void PersonFacts_AreFirstNameFirstGenderEventsThenFamily_WithoutDuplicates()
        {
            var name = new Name();
            var gender = new Gender();
            var birth = new Models.Event();
            var death = new Models.Event();
            var father = new FamilyRelation();
            var mother = new FamilyRelation();
            // Only the first Name and the first Gender are expected in Facts, but every distinct
            // event and relation is. The repeated birth and father each appear once, in the order
            // first seen.
            var person = new Models.Person
            {
                Names = new List<Name> { name, new Name() },
                Genders = new List<Gender> { gender, new Gender() },
                Events = new List<Event> { birth, death, birth },
                Family = new List<FamilyRelation> { father, mother, father }
            };

            Assert.Equal(new AttributeBase[] { name, gender, birth, death, father, mother }, person.Facts);
        }

        [Fact]
        public void PersonFacts_WithoutFamily_EndWithTheEvents_WithoutDuplicates()
        {
            var name = new Name();
            var birth = new Models.Event();
            // Family is left unset here, and Facts is expected to end after the events.
            var person = new Models.Person
            {
                Names = new List<Name> { name },
                Genders = new List<Gender>(),
                Events = new List<Event> { birth, birth }
            };

            Assert.Equal(new AttributeBase[] { name, birth }, person.Facts);
        }
    }
}
