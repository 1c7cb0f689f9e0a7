/*
 * XAML markup extension whose content property is Source: it loads that name as an embedded image
 * resource from the assembly holding this class, and a null Source yields null.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Reflection;

namespace ObvaZo.Mobile.CxPool.Extensions
{
    [ContentProperty(nameof(Source))]
    public class ImageResourceSourceExtension : IMarkupExtension
    {
        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Source == null) return null;

            return ImageSource.FromResource(Source, typeof(ImageResourceSourceExtension).GetTypeInfo().Assembly);
        }
    }
}
