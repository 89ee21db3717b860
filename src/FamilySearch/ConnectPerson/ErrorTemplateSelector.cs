/*
 * Picks the template for the error area from the error level of the ConnectPersonViewModel on the
 * hosting window, not from the item being shown.
 */
using System.Windows;
using System.Windows.Controls;
using FTM.UI.Extensions;

namespace FTM.UI.FamilySearch.ConnectPerson
{
    public class ErrorTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ErrorTemplate { get; set; }
        public DataTemplate WarningTemplate { get; set; }
        public DataTemplate InfoTemplate { get; set; }
        public DataTemplate InsufficientDataTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The fallback is DefaultTemplate, or InfoTemplate when DefaultTemplate is unset.
            var template = DefaultTemplate ?? InfoTemplate;
            object viewModel = null;

            // determine which window this is being displayed with
            Window window = container.FindParent<Window>();
            if (window != null)
            {
                viewModel = window.DataContext;
            }

            if (viewModel != null)
            {
                var connectPersonViewModel = viewModel as ConnectPersonViewModel;
                if (connectPersonViewModel != null)
                {
                    // None, or any level not listed, keeps the fallback. A listed level whose
                    // template property is null yields null here and falls to the base class.
                    switch (connectPersonViewModel.ErrorLevel)
                    {
                        case ConnectPersonViewModel.ErrorType.Error:
                            template = ErrorTemplate;
                            break;
                        case ConnectPersonViewModel.ErrorType.Warning:
                            template = WarningTemplate;
                            break;
                        case ConnectPersonViewModel.ErrorType.Information:
                            template = InfoTemplate;
                            break;
                        case ConnectPersonViewModel.ErrorType.InsufficientData:
                            template = InsufficientDataTemplate;
                            break;
                    }
                }
            }

            // The base DataTemplateSelector returns null, which leaves template choice to the
            // normal lookup.
            return template ?? base.SelectTemplate(item, container);
        }
    }
}
