/*
 * Plain data structs and interfaces for a formula engine and for platform services. CompilerInput
 * bundles a formula, a stock, bar arrays and a DataCount. An IFormulaEngine calculates or
 * describes formulas into a CompilerOutput passed by ref, and it loads a FormulaFile by ref. The
 * remaining interfaces cover file input and output, string resources, keeping the screen on and
 * dispatching actions.
 */
using System;
using System.Collections.Generic;

public struct FormulaItem
{
    public int Type;
    public string Code;
    public string Name;
}

public struct FormulaFile
{
    public List<FormulaItem>[] Indicator;
}

public struct CompilerInput
{
    public FormulaItem formula;
    public CStockHeadImplInterface stock;
    public int DataCount;
    public UInt32[] Time;
    public float[] Open;
    public float[] High;
    public float[] Low;
    public float[] Close;
    public float[] Vol;
    public float[] Amount;
    public float[] OI;
}

public struct CompilerOutput
{
    public int AdjustMode;
    public FormulaInputItem[] Inputs;
    public FormulaOutputItem[] Outputs;
}

public interface IFileUtil
{
    string GetAbsolutePath(string FileName);
    bool FileExists(string filename);

    bool SaveToFile(string FileName, byte[] dat);
    byte[] LoadFromFile(string FileName);
}

public interface IResourceLoader
{
    string GetString(string name);
}

public interface IScreenOn
{
    void KeepScreenOn(bool bOn);
}

public interface ICoreDispatcher
{
    void RunAsync(int v, Action p);
}

public interface IFormulaEngine
{
    bool CalculateFormula(ref CompilerInput input, ref CompilerOutput output);
    bool GetFormulaInfo(ref FormulaItem input, ref CompilerOutput output);
    bool LoadFormula(string fileName, ref FormulaFile formulaFile);
}
