using System;

namespace Components
{
    /// <summary>
    /// Specifies the mode that can be used to change the shape of a corner(rendered by CUserControlEditor).
    /// </summary>
    [Flags()]
    public enum CornerCurveMode
    {
        /// <summary>
        /// Values are single bits, so combinations can be built with | and tested with HasFlag.
        /// </summary>
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        TopLeft_TopRight = 1 | 2,
        BottomLeft = 4,
        TopLeft_BottomLeft = 1 | 4,
        TopRight_BottomLeft = 2 | 4,
        TopLeft_TopRight_BottomLeft = 1 | 2 | 4,
        BottomRight = 8,
        BottomRight_TopLeft = 8 | 1,
        BottomRight_TopRight = 8 | 2,
        BottomRight_TopLeft_TopRight = 8 | 1 | 2,
        BottomRight_BottomLeft = 8 | 4,
        BottomRight_TopLeft_BottomLeft = 8 | 1 | 4,
        BottomRight_TopRight_BottomLeft = 8 | 2 | 4,
        /// <summary>
        /// All equals 15, the union of the four corner bits.
        /// </summary>
        All = 1 | 2 | 4 | 8,
    }

    /// <summary> 
    /// Specifies the possible modes for the LinearGradient brush. This enumeration is used by the CLinearGradientBrush class.
    /// </summary>
    public enum LinearGradientMode
    {
        /// <summary>
        /// None is last (value 4), not zero, so a default value of this enum means Horizontal.
        /// </summary>
        Horizontal = 0,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
        None,
    }
}
