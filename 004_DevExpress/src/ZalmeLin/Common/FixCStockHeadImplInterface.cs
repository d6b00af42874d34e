/*
 * Declares fixed-layout structs that copy formula, stock and price-series data across a native
 * interop boundary. Pack = 1 removes padding between fields, and the ByValTStr and ByValArray
 * fields are stored inline as fixed-size buffers. FixCompilerInput combines a formula descriptor,
 * a stock header, a count, raw series pointers and 16 float parameters. FixCompilerOutput holds
 * two parallel 16-slot arrays.
 */
using System;
using System.Runtime.InteropServices;

namespace ZalmeLin.Common
{
    /// <summary>
    /// With Pack = 1 this is 4 + 32 = 36 bytes. ByValTStr keeps one of the 32 slots for the
    /// terminator, so a Code longer than 31 characters is truncated.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixCStockHeadImplInterface
    {
        public int Market;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Code;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixCompilerInput
    {
        public FixFormulaInfo formula;
        public FixCStockHeadImplInterface stock;

        public int DataCount;
        /// <summary>
        /// These are bare addresses that neither own nor pin their buffers. The caller must keep
        /// each buffer alive and unmoved for the whole native call.
        /// </summary>
        public IntPtr Time;
        public IntPtr Open;
        public IntPtr High;
        public IntPtr Low;
        public IntPtr Close;
        public IntPtr Vol;
        public IntPtr Amount;
        public IntPtr OI;

        /// <summary>
        /// Left null it is sent as 16 zeros; an allocated array must hold exactly 16 floats, or
        /// marshaling throws. Unused slots are still sent.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public float[] Param;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixCompilerOutput
    {
        /// <summary>
        /// When a struct is marshaled in, each array must hold exactly 16 elements.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public IntPtr[] Formulas;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public int[] StartIndex;
    }

    /// <summary>
    /// Unlike the other structs, this one packs at 4. FixFormulaInfoEx is 4 + 32 + 64 = 100 bytes,
    /// so 512 entries take 51,200 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct FixFormulaFile
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public FixFormulaInfoEx[] Formulas;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixFormulaInfo
    {
        public int Type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Code;
        public int InputCount;
        public int OutputCount;
        public int AdjustMode;
    }

    internal struct FixFormulaInfoEx
    {
        public int Type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] Code;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Name;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixFormulaInputArray
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public FixFormulaInputItem[] Items;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixFormulaInputItem
    {
        /// <summary>
        /// Each item is 24 + 4 × 4 = 40 bytes, so 16 items take 640 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public byte[] Name;
        public float Default;
        public float Min;
        public float Max;
        public float Step;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixFormulaOutputArray
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public FixFormulaOutputItem[] Items;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixFormulaOutputItem
    {
        /// <summary>
        /// Each item is 28 + 4 + 28 = 60 bytes, so 16 items take 960 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public byte[] Name;
        public int Style;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 28)]
        public byte[] Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FixedString
    {
        /// <summary>
        /// Holds at most 255 characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string Code;
    }
}
