/*
 * Holds a department's id and name, one entry of a location list.
 */
namespace Welmetro.Entities
{
    public class Department
    {
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }
    }
}
