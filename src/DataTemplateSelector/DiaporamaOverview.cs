/*
 * Chooses the overview template for an item. Image view models get "ImageOverview"; every other
 * item, including non-media ones, gets "DefaultOverview". Both are found by a ComponentResourceKey
 * under the ItemWindow type, starting from the container's resources.
 */
using System.Windows;
using System.Windows.Controls;
using MediaView.View;
using MediaView.ViewModel;

namespace MediaView.DataTemplateSelector
{
    class DiaporamaOverview : System.Windows.Controls.DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            AMediaViewModel mediaViewModel = item as AMediaViewModel;
            FrameworkElement element = container as FrameworkElement;
            // Without a FrameworkElement there is nothing to call FindResource on, so null is
            // returned.
            if(element == null)
            {
                return null;
            }
            if (mediaViewModel == null)
            {
                return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "DefaultOverview")) as DataTemplate;
            }
            else
            {
                if (mediaViewModel is ImageViewModel)
                {
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "ImageOverview")) as DataTemplate;
                }
                else
                {
                    return element.FindResource(new ComponentResourceKey(typeof(ItemWindow), "DefaultOverview")) as DataTemplate;
                }
            }
        }

        /// <summary>
        /// SelectTemplate does not read these two properties; it resolves templates from resources
        /// instead.
        /// </summary>
        public DataTemplate ImageOverview { get; set; }
        public DataTemplate DefaultOverview { get; set; }
    }
}
