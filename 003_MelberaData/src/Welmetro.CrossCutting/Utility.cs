using System.Data;

namespace Welmetro.CrossCutting
{
    public static class Utility
    {
        // Convierte una lista en DataTable (una columna por propiedad) para los parámetros tipo tabla
        public static DataTable GetDataTableFromList<T>(IEnumerable<T> list)
        {
            var table = new DataTable();
            // Column order follows GetProperties, which does not promise declaration order; table
            // parameters bind by position.
            var properties = typeof(T).GetProperties();
            foreach (var property in properties)
            {
                // DataColumn rejects Nullable<> types, so T must not expose nullable value
                // properties.
                table.Columns.Add(property.Name, property.PropertyType);
            }
            foreach (var item in list)
            {
                // Values use the same property order, e.g. {Id=1, Name="a"} gives row [1, "a"]; an
                // empty list gives columns only.
                table.Rows.Add(properties.Select(x => x.GetValue(item)).ToArray());
            }
            return table;
        }
    }
}
