/*
 * Stand-in for the outside assembly MyFamily.Shared.Translators: a service that turns an object
 * of one type into another through the translators a host registers with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MyFamily.Shared.Translators
{
    public interface IEntityTranslatorService
    {
        T Translate<T>(object source);
    }

    /// <summary>
    /// A translator the service can pick by the target and source types.
    /// </summary>
    public interface IEntityTranslator
    {
        bool CanTranslate(Type targetType, Type sourceType);

        object Translate(IEntityTranslatorService service, Type targetType, object source);
    }

    /// <summary>
    /// Translates between a business type and another type, in both directions.
    /// </summary>
    public abstract class EntityMapperTranslator<TBusiness, TOther> : IEntityTranslator
    {
        public bool CanTranslate(Type targetType, Type sourceType)
        {
            return (targetType.IsAssignableFrom(typeof(TBusiness)) && typeof(TOther).IsAssignableFrom(sourceType))
                || (targetType.IsAssignableFrom(typeof(TOther)) && typeof(TBusiness).IsAssignableFrom(sourceType));
        }

        public object Translate(IEntityTranslatorService service, Type targetType, object source)
        {
            return targetType.IsAssignableFrom(typeof(TBusiness)) && source is TOther other
                ? (object)OtherToBusiness(service, other)
                : BusinessToOther(service, (TBusiness)source);
        }

        protected abstract TOther BusinessToOther(IEntityTranslatorService service, TBusiness value);

        protected abstract TBusiness OtherToBusiness(IEntityTranslatorService service, TOther value);
    }

    /// <summary>
    /// Holds the registered translators and hands each request to the first one that fits.
    /// </summary>
    public class EntityTranslatorService : IEntityTranslatorService
    {
        private readonly List<IEntityTranslator> _translators = new List<IEntityTranslator>();

        public void RegisterEntityTranslator(IEntityTranslator translator)
        {
            _translators.Add(translator);
        }

        public T Translate<T>(object source)
        {
            if (source == null)
            {
                return default(T);
            }

            var translator = _translators.FirstOrDefault(t => t.CanTranslate(typeof(T), source.GetType()));
            if (translator == null)
            {
                throw new InvalidOperationException(
                    string.Format("No translator from {0} to {1} is registered.", source.GetType(), typeof(T)));
            }

            return (T)translator.Translate(this, typeof(T), source);
        }
    }
}
