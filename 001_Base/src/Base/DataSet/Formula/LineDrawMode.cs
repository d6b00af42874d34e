/*
 * Line drawing styles, each given an explicit number from 0 to 17.
 */
namespace Base.DataSet.Formula
{
    enum LineDrawMode
    {
        Lineal = 0, COLOR_STICK = 1, COLOR3D = 2, CROSS_DOT = 3, POINTDOT = 4, CIRCLEDOT = 5, LINESTICK = 6,
        STICK = 7, STICK3D = 8, VOLSTICK = 9, VOLSTICK3D = 10, NODRAW = 11, DOTLINE = 12, DASHLINE = 13,
        ENTERLONG = 14, EXITLONG = 15, ENTERSHORT = 16, EXITSHORT = 17,
    }
}
