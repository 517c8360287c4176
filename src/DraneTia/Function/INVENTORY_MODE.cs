/*
 * Three inventory modes with fixed values: UNKNOW 0, FULL 1 and WINDOW 2.
 */
namespace DraneTia.Function
{
    public enum INVENTORY_MODE
    {
        UNKNOW = 0,
        FULL = 1,
        WINDOW = 2
    }
}
