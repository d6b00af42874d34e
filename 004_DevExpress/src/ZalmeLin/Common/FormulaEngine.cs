/*
 * Wraps a native formula library through P/Invoke. LoadFormula reads a formula file and sorts its
 * entries into four indicator lists by type. GetFormulaInfo asks the library for a formula's
 * parameters and output series, and CalculateFormula passes price arrays in and gets start indexes
 * back. LoadFormula also sets the static GB2312 encoding that the other two methods use to convert
 * codes, so it must run first. Codes cross to native code as zero-terminated 32-byte buffers, and
 * the fixed-layout structs are kept as fields and reused across calls.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using ZalmeLin;

namespace ZalmeLin.Common
{
    class FormulaEngine : IFormulaEngine
    {
         /// <summary>
         /// Every DllImport below names this shared library file.
         /// </summary>
         public const string library="libFormulaEngine.so";

        [DllImport(library, EntryPoint = "CompilerAndRun_Native")]
        public static extern int CompilerAndRun(ref FixCompilerInput input, ref FixCompilerOutput output);

        [DllImport(library, EntryPoint = "LoadFormula_Native", CharSet = CharSet.Ansi)]
        public static extern int LoadFormula(string fileName, ref FixFormulaFile formulaFile);

        [DllImport(library, EntryPoint = "Save_Native")]
        public static extern int Save();

        [DllImport(library, EntryPoint = "GetFormulaInfo_Native")]
        public static extern int GetFormulaInfo(ref FixFormulaInfo input, ref FixFormulaInputArray inputs, ref FixFormulaOutputArray outputA);

        /// <summary>
        /// Reused by each CalculateFormula call rather than allocated per call.
        /// </summary>
        FixCompilerInput fixedInputRun;
        FixCompilerOutput fixedOutputRun;
        /// <summary>
        /// Null until LoadFormula sets it; CalculateFormula and GetFormulaInfo encode through it.
        /// </summary>
        static Encoding GBEncoding;
        /// <summary>
        /// Copies input into output and writes a zero terminator after it, so output needs at least
        /// one more byte than input: a 31-byte code exactly fills a 32-byte buffer.
        /// </summary>
        void GetBytes(byte[] input, byte[] output)
        {
            Array.Copy(input, output, input.Length);
            output[input.Length] = 0;
        }

        public FormulaEngine()
        {
            // Holds 16 output pointers, one per output series, so output.Outputs may have at most
            // 16 entries.
            fixedOutputRun.Formulas = new IntPtr[16];
        }

        public bool CalculateFormula(ref CompilerInput input, ref CompilerOutput output)
        {
            fixedInputRun.formula.Type = input.formula.Type;
            // The code is encoded and zero-terminated in a fresh 32-byte buffer, so it may take at
            // most 31 encoded bytes.
            GetBytes(GBEncoding.GetBytes(input.formula.Code), fixedInputRun.formula.Code = new byte[32]);
            fixedInputRun.DataCount = input.DataCount;

            fixedInputRun.stock.Code = input.stock.Code;
            fixedInputRun.stock.Market = input.stock.Market;

            // These checks return false before any array is pinned, so no handle needs freeing.
            if (input.Time == null)
                return false;
            if (output.Outputs == null)
                return false;

            // Only addresses are taken, so the arrays are pinned until the native call returns.
            var pins = new List<GCHandle>();
            foreach (Array a in new Array[] { input.Time, input.Open, input.Close, input.High, input.Low, input.Vol, input.Amount, input.OI })
                pins.Add(GCHandle.Alloc(a, GCHandleType.Pinned));
            fixedInputRun.Time = Marshal.UnsafeAddrOfPinnedArrayElement<uint>(input.Time, 0);
            fixedInputRun.Open = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.Open, 0);
            fixedInputRun.Close = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.Close, 0);
            fixedInputRun.High = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.High, 0);
            fixedInputRun.Low = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.Low, 0);
            fixedInputRun.Vol = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.Vol, 0);
            fixedInputRun.Amount = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.Amount, 0);
            fixedInputRun.OI = Marshal.UnsafeAddrOfPinnedArrayElement<float>(input.OI, 0);

            // Each output series buffer is pinned and its address stored in slot i, so output
            // order matches the native output order.
            for (int i = 0; i < output.Outputs.Length; ++i)
            {
                pins.Add(GCHandle.Alloc(output.Outputs[i].pfloatValue, GCHandleType.Pinned));
                fixedOutputRun.Formulas[i] = Marshal.UnsafeAddrOfPinnedArrayElement<float>(output.Outputs[i].pfloatValue,0);
            }

            bool done;
            // The native call and the copy-back run one at a time for each instance.
            lock (this)
            {
                // Nonzero signals success, and only then are start indexes copied back and true
                // returned.
                done = CompilerAndRun(ref fixedInputRun, ref fixedOutputRun) != 0;
                if (done)
                {

                    GetOutput(ref output, ref fixedOutputRun);

                }
            }
            // Handles are freed on both outcomes, once the native call has returned.
            foreach (var pin in pins)
                pin.Free();

            return done;
        }

        /// <summary>
        /// Decodes the bytes before the first zero found after index 0. For example, {0x41, 0x42,
        /// 0} gives "AB". A buffer with no such zero gives an empty string.
        /// </summary>
        private string GetString(byte[] byteValue)
        {
            for (int i = 0; i < byteValue.Length; i++)
            {
                if ((byteValue[i] == 0) && i > 0)
                {
                    return GBEncoding.GetString(byteValue, 0, i);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Copies one start index per output and marks each output as a column;
        /// fixedOutput.StartIndex needs at least as many entries as output.Outputs.
        /// </summary>
        void GetOutput(ref CompilerOutput output, ref FixCompilerOutput fixedOutput)
        {
            for (int i = 0; i < output.Outputs.Length; ++i)
            {
                output.Outputs[i].StartIndex = fixedOutput.StartIndex[i];
                output.Outputs[i].IsColum = true;

            }
        }


        /// <summary>
        /// Marshaling structs reused by every GetFormulaInfo call.
        /// </summary>
        FixFormulaInfo fixedInputInfo;
        FixFormulaOutputArray outputArrayInfo;
        FixFormulaInputArray inputArrayInfo;
        public bool GetFormulaInfo(ref FormulaItem input, ref CompilerOutput output)
        {
            fixedInputInfo.Type = input.Type;
            GetBytes(GBEncoding.GetBytes(input.Code), fixedInputInfo.Code = new byte[32]);

            // A nonzero result means the library filled in the counts and items; any other result
            // returns false and leaves output unchanged.
            if (GetFormulaInfo(ref fixedInputInfo, ref inputArrayInfo, ref outputArrayInfo) != 0)
            {
                output.AdjustMode = fixedInputInfo.AdjustMode;
                // Array sizes come from the counts the library wrote into fixedInputInfo, so
                // Inputs and Outputs are replaced, not appended to.
                output.Inputs = new FormulaInputItem[fixedInputInfo.InputCount];
                for (int i = 0; i < fixedInputInfo.InputCount; i++)
                {
                    var item = inputArrayInfo.Items[i];
                    output.Inputs[i] = new FormulaInputItem();

                    output.Inputs[i].Name = GetString(item.Name);
                    output.Inputs[i].Min = item.Min;
                    output.Inputs[i].Max = item.Max;
                    output.Inputs[i].Default = item.Default;
                    output.Inputs[i].Step = item.Step;
                }
                output.Outputs = new FormulaOutputItem[fixedInputInfo.OutputCount];
                for (int i = 0; i < fixedInputInfo.OutputCount; i++)
                {
                    var item = outputArrayInfo.Items[i];
                    output.Outputs[i] = new FormulaOutputItem();
                    output.Outputs[i].Name = GetString(item.Name);
                    output.Outputs[i].IsColum = true;
                    output.Outputs[i].Style = item.Style;

                }
                return true;
            }

            return false;
        }

        public bool LoadFormula(string fileName, ref FormulaFile formulaFile)
        {
            // Sets the static encoding that later CalculateFormula and GetFormulaInfo calls depend
            // on.
            GBEncoding = GB18030Encoding.GetDBCSEncoding("gb2312");

            var fixedFormula = new FixFormulaFile();

            // The native call returns the number of formulas read; zero or less returns false and
            // leaves formulaFile unchanged.
            int formulaCount = LoadFormula(fileName, ref fixedFormula);
            if (formulaCount > 0)
            {
                // One list for each formula type 0 to 3, indexed by the type value.
                formulaFile.Indicator = new List<FormulaItem>[4];
                for (int i = 0; i < 4; i++)
                {
                    formulaFile.Indicator[i] = new List<FormulaItem>();
                }

                for (int i = 0; i < formulaCount; i++)
                {
                    // Entries whose Type is 4 or more are dropped rather than given a list.
                    if (fixedFormula.Formulas[i].Type < 4)
                    {
                        FormulaItem st = new FormulaItem()
                        {
                            Type = fixedFormula.Formulas[i].Type,
                            Code = GetString(fixedFormula.Formulas[i].Code),
                            Name = GetString(fixedFormula.Formulas[i].Name)
                        };
                        formulaFile.Indicator[fixedFormula.Formulas[i].Type].Add(st);
                    }
                }

                return true;
            }
            return false;
        }

        public void SaveFormula()
        {
            // The native result is ignored, so callers get no signal of a failed save.
            Save();
        }
    }
}
