using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Ancestry.PersonModel;
using FTM.UI.Properties;

namespace FTM.UI.Converters
{
    /// <summary>
    /// Converts a value from a Gender to a string value.
    /// </summary>
    [ValueConversion(typeof(Gender), typeof(string))]
    internal class PMGenderConverter : IValueConverter
    {
        #region Public Constants

        /// <summary>
        /// Value for the general display of the gender.
        /// </summary>
        public const string General = "G";

        /// <summary>
        /// Value for the abbreviated display of the gender.
        /// </summary>
        public const string Abbreviated = "A";


        /// <summary>
        /// Value for the general display of the label.
        /// </summary>
        public const string Label = "L";

        #endregion Public Constants

        #region Methods

        /// <summary>
        /// Converts a value of <see cref="T:Ancestry.PersonModel.Gender"/> type from a Person object to a string value
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>
        /// The converted gender value.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var gender = value as Gender;
            string property = parameter as string ?? General;

            switch (property)
            {
                case (Label):
                    return gender != null ? gender.TypeString ?? gender.GetType().Name : Resources.GenderLabel;

                case (Abbreviated):
                    
                    if (gender != null)
                    {
                        if (gender.Value == GenderEnum.Male)
                            return MyFamily.Shared.Properties.Resources.SexMaleAbbreviated;
                        if (gender.Value == GenderEnum.Female)
                            return MyFamily.Shared.Properties.Resources.SexFemaleAbbreviated;
                    }
                    return MyFamily.Shared.Properties.Resources.SexUnknownAbbreviated;
                
                case (General):
                default:

                    if (gender != null)
                    {
                        if (gender.Value == GenderEnum.Male)
                            return MyFamily.Shared.Properties.Resources.SexMale;
                        if (gender.Value == GenderEnum.Female)
                            return MyFamily.Shared.Properties.Resources.SexFemale;
                    }
                    return MyFamily.Shared.Properties.Resources.SexUnknown;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion Methods
    }
}
