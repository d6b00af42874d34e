/*
 * Checks the formula engine against the formula definitions embedded in the test assembly, using
 * hand-worked numbers. Load copies the resource to a temporary file, has a new engine load it,
 * then deletes the file. Run asks the engine for a formula's inputs and outputs and gives each
 * output a fresh buffer with StartIndex -1. It then builds an input in which the close series also
 * serves as open, high and low, and computes. Each test loads its own engine, so the tests share
 * no engine state.
 */
using System;
using System.IO;
using System.Linq;
using ZalmeLin.Common;
using Xunit;

namespace ZalmeLin.Tests
{
	public class FormulaEngineTests
	{
		// The app copies the embedded formula.dat out at start and loads it from there.
		static FormulaEngine Load(out FormulaFile file)
		{
			// The Guid gives each call its own path, so tests that load at the same time never
			// write to one file.
			var path = Path.Combine(Path.GetTempPath(), "formula-" + Guid.NewGuid() + ".dat");
			using (var s = typeof(CompilerInput).Assembly.GetManifestResourceStream("ZalmeLin.Files.formula.dat"))
			using (var f = File.Create(path))
				s.CopyTo(f);
			var engine = new FormulaEngine();
			file = new FormulaFile();
			Assert.True(engine.LoadFormula(path, ref file));
			// The engine is used after this delete, so everything later comes from what
			// LoadFormula read.
			File.Delete(path);
			return engine;
		}

		static CompilerOutput Run(FormulaEngine engine, string code, float[] close, float[] vol = null, float[] amount = null, uint[] time = null)
		{
			int n = close.Length;
			var output = new CompilerOutput();
			var formula = new FormulaItem { Type = 0, Code = code, Name = code };
			// The formula is looked up by Code: UnknownCodeIsNotComputed shows this returns false
			// for a code the file lacks.
			Assert.True(engine.GetFormulaInfo(ref formula, ref output));
			foreach (var o in output.Outputs)
			{
				// -1 stays in place for an output the engine never fills, as with MA(60) on 30
				// bars; the buffer has eight slots to spare past the last bar.
				o.StartIndex = -1;
				o.pfloatValue = new float[n + 8];
			}
			// Open, High and Low all reuse close, so any price a formula reads is the same series;
			// volume, amount, open interest and time default to zeros.
			var input = new CompilerInput
			{
				formula = formula, DataCount = n, Close = close, Open = close, High = close, Low = close,
				Vol = vol ?? new float[n], Amount = amount ?? new float[n], OI = new float[n], Time = time ?? new uint[n],
			};
			input.stock.Code = "600000";
			Assert.True(engine.CalculateFormula(ref input, ref output));
			return output;
		}

		static float[] Ramp(int n)
		{
			// Ramp(5) gives 1, 2, 3, 4, 5: index i holds i + 1.
			return Enumerable.Range(1, n).Select(i => (float)i).ToArray();
		}

		[Fact]
		public void LoadFormulaListsTheIndicatorsOfFormulaDat()
		{
			Load(out var file);
			Assert.Equal(new[] { "MA", "MACD", "VT", "MID", "RSI" }, file.Indicator[0].Select(f => f.Code));
			Assert.Equal("Moving Average", file.Indicator[0][0].Name);
			Assert.Empty(file.Indicator[1]);
		}

		[Fact]
		public void FormulaInfoGivesModeInputsAndOutputs()
		{
			var engine = Load(out _);
			var output = new CompilerOutput();
			var ma = new FormulaItem { Code = "MA" };
			Assert.True(engine.GetFormulaInfo(ref ma, ref output));
			Assert.Equal(0, output.AdjustMode);
			Assert.Equal(new[] { "N1", "N2", "N3", "N4" }, output.Inputs.Select(i => i.Name));
			Assert.Equal(new[] { 5f, 10f, 20f, 60f }, output.Inputs.Select(i => i.Default));
			// One tuple compares N1's minimum, maximum and step in a single assert.
			Assert.Equal((1f, 250f, 1f), (output.Inputs[0].Min, output.Inputs[0].Max, output.Inputs[0].Step));
			Assert.Equal(new[] { "MA1", "MA2", "MA3", "MA4" }, output.Outputs.Select(o => o.Name));

			var macd = Run(engine, "MACD", Ramp(3));
			Assert.Equal(2, macd.AdjustMode);
			Assert.Equal(new[] { 0, 0, 1 }, macd.Outputs.Select(o => o.Style));
		}

		[Fact]
		public void MovingAveragesOfCloseStartOncePeriodIsFilled()
		{
			var output = Run(Load(out _), "MA", Ramp(30));
			// The average of closes i-3 .. i+1 is i-1; 30 bars are too few for MA(60).
			Assert.Equal(new[] { 4, 9, 19, -1 }, output.Outputs.Select(o => o.StartIndex));
			Assert.Equal(3f, output.Outputs[0].pfloatValue[4]);
			Assert.Equal(28f, output.Outputs[0].pfloatValue[29]);
			// Worked: MA(10) at index 29 averages closes 21..30, giving 25.5; MA(20) averages
			// 11..30, giving 20.5.
			Assert.Equal(25.5f, output.Outputs[1].pfloatValue[29]);
			Assert.Equal(20.5f, output.Outputs[2].pfloatValue[29]);
		}

		[Fact]
		public void MacdIsDifferenceOfEmasWithSignalAndBars()
		{
			// c % 7 makes the closes 11, 12, ..., 16, 10 and repeat, a series that rises and falls
			// so the two EMAs differ.
			var close = Ramp(40).Select(c => 10 + c % 7).ToArray();
			var output = Run(Load(out _), "MACD", close);
			double s = close[0], l = close[0], dea = 0;
			for (int i = 0; i < close.Length; i++)
			{
				// EMA(12) with weight 2/13 and EMA(26) with weight 2/27, both seeded with the
				// first close; the signal is a 2/10-weighted EMA of their difference, seeded with
				// the first difference, and the third output is twice the gap between the
				// difference and the signal.
				s = (2 * close[i] + 11 * s) / 13;
				l = (2 * close[i] + 25 * l) / 27;
				dea = i == 0 ? s - l : (2 * (s - l) + 8 * dea) / 10;
				Assert.Equal(s - l, output.Outputs[0].pfloatValue[i], 4);
				Assert.Equal(dea, output.Outputs[1].pfloatValue[i], 4);
				Assert.Equal(2 * (s - l - dea), output.Outputs[2].pfloatValue[i], 4);
			}
			Assert.All(output.Outputs, o => Assert.Equal(0, o.StartIndex));
		}

		[Fact]
		public void MidIsTheDaysAveragePriceAndRestartsEachDay()
		{
			// 2015-06-01 09:30 and 09:31 China time, then 09:30 the next day.
			uint t = 1433122200;
			var output = Run(Load(out _), "MID", new[] { 10f, 11f, 12f }, new[] { 100f, 300f, 50f },
				new[] { 1000f, 3300f, 600f }, new[] { t, t + 60, t + 86400 });
			// Worked: 1000 / 100 = 10; then (1000 + 3300) / (100 + 300) = 10.75; the third bar
			// starts a new day, so 600 / 50 = 12.
			Assert.Equal(new[] { 10f, 10.75f, 12f }, output.Outputs[0].pfloatValue.Take(3));
			Assert.Equal(0, output.Outputs[0].StartIndex);
		}

		[Fact]
		public void UnknownCodeIsNotComputed()
		{
			var engine = Load(out _);
			var output = new CompilerOutput();
			var unknown = new FormulaItem { Code = "KDJ" };
			Assert.False(engine.GetFormulaInfo(ref unknown, ref output));

			output = Run(engine, "MA", Ramp(10));
			// Reset first, so the final assert shows the failed call left this output untouched.
			output.Outputs[0].StartIndex = -1;
			var input = new CompilerInput { formula = unknown, DataCount = 10, Close = Ramp(10), Open = Ramp(10), High = Ramp(10),
				Low = Ramp(10), Vol = Ramp(10), Amount = Ramp(10), OI = Ramp(10), Time = new uint[10] };
			// A valid output layout from MA does not make an unknown formula computable.
			Assert.False(engine.CalculateFormula(ref input, ref output));
			Assert.Equal(-1, output.Outputs[0].StartIndex);
		}
	}
}
