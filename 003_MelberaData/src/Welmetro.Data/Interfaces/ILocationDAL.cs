/*
 * Contract for cascading location lists: departments, then provinces by department, then districts
 * by province.
 */
using Welmetro.Entities;

namespace Welmetro.Data.Interfaces
{
    public interface ILocationDAL
    {
        List<Department> GetDepartment();
        List<Province> GetProvince(int departmentId);
        List<District> GetDistrict(int provinceId);
    }
}
