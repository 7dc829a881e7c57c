/*
 * Uses two minimal subclasses that each return a stored object to check that both base classes'
 * service-provider ProvideValue overload hands back exactly what the subclass's parameterless
 * ProvideValue returns.
 */
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace Common.Tests
{
    public class MarkupExtensionTests
    {
        private class Names : CollectionMarkupExtension<string>
        {
            public IList<string> List { get; } = new List<string> { "a", "b" };

            public override IList<string> ProvideValue()
            {
                return List;
            }
        }

        private class Table : DataTableMarkupExtension
        {
            public DataTable DataTable { get; } = new DataTable();

            public override DataTable ProvideValue()
            {
                return DataTable;
            }
        }

        [Fact]
        public void CollectionExtensionGivesSubclassList()
        {
            Names names = new Names();
            // Assert.Same compares references, so a copied list would fail; a null provider is
            // passed, as the example program does.
            Assert.Same(names.List, names.ProvideValue(null));
        }

        [Fact]
        public void DataTableExtensionGivesSubclassTable()
        {
            Table table = new Table();
            Assert.Same(table.DataTable, table.ProvideValue(null));
        }
    }
}
