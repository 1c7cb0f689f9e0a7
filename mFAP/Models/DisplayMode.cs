/*
 * Sets how a view treats its data, with extra names that alias the base values.
 */
namespace mFAP.Models
{
    public enum DisplayMode
    {
        Readonly = 0,
        Write = 1,
        Add = 2,
        /// <summary>
        /// Editable equals Write (1), and Open and Title equal Readonly (0), so comparisons cannot
        /// tell aliases apart and Enum.ToString may return any of the names for a shared value.
        /// </summary>
        Editable = Write,
        Open = Readonly,
        Title = Readonly,
    }
}
