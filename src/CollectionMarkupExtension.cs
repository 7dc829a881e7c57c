/*
 * Lets XAML markup supply a typed list: the WPF entry point ProvideValue(IServiceProvider) ignores
 * the service provider and returns whatever the subclass builds in its parameterless ProvideValue.
 */
using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Common
{
    public abstract class CollectionMarkupExtension<T> : MarkupExtension
    {
        private bool optional = false;

        public bool Optional
        {
            get
            {
                return optional;
            }
            set
            {
                optional = value;
            }
        }

        public abstract IList<T> ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue();
        }
    }
}
