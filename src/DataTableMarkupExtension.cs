/*
 * Lets XAML markup supply a DataTable: the WPF entry point ProvideValue(IServiceProvider) ignores
 * the service provider and returns the table built by the subclass's parameterless ProvideValue.
 */
using System;
using System.Data;
using System.Windows.Markup;

namespace Common
{
    public abstract class DataTableMarkupExtension : MarkupExtension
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

        public abstract DataTable ProvideValue();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue();
        }
    }
}
