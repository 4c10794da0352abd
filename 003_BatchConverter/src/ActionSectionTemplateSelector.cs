/*
 * Picks the data template for each item by its runtime type: UserFile items get FileTemplate and
 * UserDirectory items get DirectoryTemplate, both assigned through the two public properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


namespace BatchConverter
{
    public class ActionSectionTemplateSelector : DataTemplateSelector
    {
        public DataTemplate FileTemplate { get; set; }
        public DataTemplate DirectoryTemplate { get; set; }


        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;

            if (element != null && item != null)
            {

                if (item is UserFile)
                {
                    return FileTemplate;

                }
                else if (item is UserDirectory)
                {

                    return DirectoryTemplate;
                }
            }

            // Any other item type, a null item, or a container that is not a FrameworkElement
            // yields null, which leaves WPF to its default presentation.
            return null;
        }
    }
}
