using Ancestry.PersonModel;
using FTM.UI.Translators;
using MyFamily.Shared.Translators;
using Xunit;

namespace FTM.UI.Tests
{
    public class TranslatorTests
    {
        private static EntityTranslatorService CreateService()
        {
            var service = new EntityTranslatorService();
            service.RegisterEntityTranslator(new ContainerTranslator());
            service.RegisterEntityTranslator(new PersonTranslator());
            service.RegisterEntityTranslator(new EventTranslator());
            return service;
        }

        [Fact]
        public void EventTranslator_DerivesNormalizedDateFromFormalDateText()
        {
            var evt = CreateService().Translate<Models.Event>(new Event { Type = EventType.BIRT, Date = "+1850-03-12" });

            Assert.Equal(1850, evt.NormalizedDate.Year);
            Assert.Equal(3, evt.NormalizedDate.Month);
            Assert.Equal(12, evt.NormalizedDate.Day);
        }
    }
}
