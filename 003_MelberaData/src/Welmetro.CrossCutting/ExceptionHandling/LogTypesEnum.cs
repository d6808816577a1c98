/*
 * Log type stored as a short, with Information as the only value, equal to 1.
 */
namespace Welmetro.CrossCutting.ExceptionHandling
{
    public enum LogTypesEnum : short
    {
        Information = 1
    }
}
