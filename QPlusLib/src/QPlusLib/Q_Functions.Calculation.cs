/*
 * Simulates a chain of No_M membrane elements in series over up to noOfIterations passes. Each
 * element's concentrate flow, concentration and pressure become the next element's inlet, and a
 * guessed flux per element is refined until it matches the flux implied by the resulting driving
 * pressure. Row k1 of every two-dimensional array holds pass k1 and column i1 holds element i1:
 * pass 0 builds a closed-form first guess, pass 1 averages that guess with the computed flux, and
 * later passes extrapolate from the two previous passes. Element geometry and permeabilities come
 * from Q_Element.Element, while the product and test-condition lists choose the curves that
 * correct water and salt permeability. After each pass, permeate-weighted totals and overall
 * recovery go to the ref outputs, and once every element has converged after pass 2 the remaining
 * rows are filled from the converged row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace QPlusLib
{
	public static partial class Q_Functions
	{
		/// <summary>
		/// Results leave through the ref parameters. FP, Jf, NDP, N_Flux, Per_flow, Per_PPM and the
		/// Total_ arrays are replaced by new arrays here, while Flux, T_OP3, Pressuredrop,
		/// ElementRec, Polar, T_feed and PPM are written in place, so the caller must supply them
		/// with at least noOfIterations rows. lastNDP and lastN_Flux seed the first element when
		/// its own estimate turns negative, relax scales N_Flux while the net driving pressure
		/// stays negative, and newFP0 is set only together with isErrorCondition.
		/// </summary>
		public static void Calculation20180206 (
			ref double TotalRec,
			ref double [] Total_PPM, ref double [] Total_Fe, ref double [] Total_PO4, ref double [] Total_SiO2, ref double [] Total_Boron3,
			ref double [,] FP, ref double [,] Flux, ref double [,] NDP, ref double [,] Jf, ref double [,] T_OP3, ref double [,] Pressuredrop, ref double [,] ElementRec, ref double [,] Polar, 
			ref double [,] T_feed, ref double [,] PPM, ref double [,] Per_flow, ref double [,] Per_PPM, ref bool NegativeFlux, ref double [,] N_Flux,
			double FP0, int No_M, double [] T_feed0, double Flow_F, double T, double FF, double PF, double OS_C, double Visco, double Perm_back_pressure, double Beta, double pH, 
			_Uncharged Uncharged, _Ioncomposition CB2, double [,] elementNumber, int noOfIterations, double lastNDP, double lastN_Flux, bool saveLogFile,
			double relax, ref bool isErrorCondition, ref double newFP0, ref bool isFPErrorCondition)
		{
			// Notes: TDS = total dissolved solids 
			// 1 latm = 14.7 psi
			// 1mg = 0.000001 kg
			// 1g = 0.001 kg

			#region Local Variables Declaration

			string logFilePathFolder = AppDomain.CurrentDomain.BaseDirectory + "\\" + "ValueLog\\";
			// The file name is the current date followed by "_1" inside a ValueLog folder beside
			// the executable, so every call made on the same day writes into the same file.
			string logFilePath = string.Format("{0}{1:yyyyMMdd}{2}.txt", logFilePathFolder ?? "", DateTime.Now, "_1");
			System.IO.StreamWriter logValueFile = null;

			// The writer is opened only when saveLogFile is true, and every later write sits
			// behind the same flag. It appends when the day's file already exists, otherwise it
			// creates the file, and it stays open until the flush and close at the end of the
			// method.
			if (saveLogFile)
			{
				// CreateDirectory returns without error when the folder already exists, so the
				// folder check can be left out.
				System.IO.Directory.CreateDirectory(logFilePathFolder);
				if (!System.IO.File.Exists(logFilePath))
				{
					logValueFile = new System.IO.StreamWriter(logFilePath, false);
				}
				else
				{
					logValueFile = new System.IO.StreamWriter(logFilePath, true);
				}
				logValueFile.WriteLine("Calculation20180206");
				logValueFile.WriteLine("================================================");
			}

			// The console output in this method is diagnostic only; nothing written there is read
			// back by the calculation.
			Console.WriteLine("Calculate================");

			#endregion

			// The dump is wrapped so that an empty T_feed0 or elementNumber only prints the
			// exception message at this point, instead of stopping the calculation before it
			// starts.
			try
			{
				Console.WriteLine(string.Format("FP0:{0}/No_M:{1}/T_feed0[0]:{2}/Flow_F:{3}/T:{4}/FF:{5}/PF:{6}/OS_C:{7}/Visco:{8}/" +
					"Perm_back_pressure:{9}/Beta:{10}/pH:{11}/element:{12}",
					FP0.ToString(), No_M.ToString(), T_feed0[0].ToString(), Flow_F.ToString(), T.ToString(), FF.ToString(), PF.ToString(),
					OS_C.ToString(), Visco.ToString(), Perm_back_pressure.ToString(), Beta.ToString(), pH.ToString(), elementNumber[0, 0].ToString()));
			}
			catch (Exception ex)
			{
				Console.WriteLine("calculate err:" + ex.Message);
			}
			// Only BOH3 from Uncharged, and Fe, PO4 and SiO2 from CB2, are used further down, as
			// the feed concentrations for the boron, iron, phosphate and silica balances.
			Console.WriteLine("Uncharged");
			Console.WriteLine(String.Join(Environment.NewLine, Q_Math.PrintProperties(Uncharged)));
			Console.WriteLine("CB2");
			Console.WriteLine(String.Join(Environment.NewLine, Q_Math.PrintProperties(CB2)));
			Console.WriteLine("T_Feed x:" + T_feed.GetLength(0).ToString() + ",y" + T_feed.GetLength(1).ToString());

			Console.WriteLine("ElementNO:x" + elementNumber.GetLength(0).ToString() + "/y:" + elementNumber.GetLength(1).ToString());

			// ElementNO refers to the same array as elementNumber and is not a copy. Element
			// numbers are read as ElementNO[k1, i1], so every pass row must carry the full element
			// list.
			double[,] ElementNO = elementNumber;
			Console.WriteLine("ElementNO:x" + ElementNO.GetLength(0).ToString() + "/y:" + ElementNO.GetLength(1).ToString());

			// Each working array is shaped pass by element through
			// Q_Math.newDouble(noOfIterations, No_M). Several of them are also written at column
			// i1 + 1, which carries the current element's outlet into the next element's inlet.
			FP = Q_Math.newDouble(noOfIterations, No_M);
			Jf = Q_Math.newDouble(noOfIterations, No_M);

			// Holds the mean of an element's inlet and outlet flow per minute. Passes after the
			// first use it for the pressure drop, where pass 0 uses the inlet flow alone.
			double avgElementGPM = 0;
			double[,] ElementArea = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SpacerThickness = Q_Math.newDouble(noOfIterations, No_M);
			double[,] LeafWidth = Q_Math.newDouble(noOfIterations, No_M);
			double[,] LeafCount = Q_Math.newDouble(noOfIterations, No_M);
			double[,] HydraulicDiameter = Q_Math.newDouble(noOfIterations, No_M);
			double[,] A = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SaltPermeability = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronPermeability = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PressureDropCoef = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PressureDropExponent = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FluxCorrectionMode = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FePermeability = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PO4Permeability = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SiO2Permeability = Q_Math.newDouble(noOfIterations, No_M);
			double[,] T_OP_ar = Q_Math.newDouble(noOfIterations, No_M);
			NDP = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Velocity = Q_Math.newDouble(noOfIterations, No_M);
			double[,] AA = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Density = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Viscosity = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Re = Q_Math.newDouble(noOfIterations, No_M);  //Reynolds Number
			double[,] Sc = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Sh = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Km = Q_Math.newDouble(noOfIterations, No_M);
			double[,] ElementGPM = Q_Math.newDouble(noOfIterations, No_M);  //Gpm
			double[,] QuadCoefA = Q_Math.newDouble(noOfIterations, No_M);
			double[,] QuadCoefB = Q_Math.newDouble(noOfIterations, No_M);
			double[,] QuadCoefC = Q_Math.newDouble(noOfIterations, No_M);
			double[,] Cm = Q_Math.newDouble(noOfIterations, No_M);
			double[,] AvgFeed = Q_Math.newDouble(noOfIterations, No_M);
			double[,] IonicFactor = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PermeateVelocity = Q_Math.newDouble(noOfIterations, No_M);
			N_Flux = Q_Math.newDouble(noOfIterations, No_M);
			double[,] N_PPM = Q_Math.newDouble(noOfIterations, No_M);
			double[,] N_Cm = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PPM2 = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronFeed = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronCm = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronPermeate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronConcentrate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FeFeed = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FeCm = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FePermeate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FeConcentrate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PO4Feed = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PO4Cm = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PO4Permeate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PO4Concentrate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SiO2Feed = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SiO2Cm = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SiO2Permeate = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SiO2Concentrate = Q_Math.newDouble(noOfIterations, No_M);
			Per_flow = Q_Math.newDouble(noOfIterations, No_M);
			Per_PPM = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronPermeateFlow = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronPermeateFlow2 = Q_Math.newDouble(noOfIterations, No_M);
			double[,] FePermeateFlow = Q_Math.newDouble(noOfIterations, No_M);
			double[,] PO4PermeateFlow = Q_Math.newDouble(noOfIterations, No_M);
			double[,] SiO2PermeateFlow = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronPolar = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronCm2 = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronPermeate2 = Q_Math.newDouble(noOfIterations, No_M);
			double[,] BoronConcentrate2 = Q_Math.newDouble(noOfIterations, No_M);

			// TotalRec is cleared first, so a call that stops on an error during pass 0 returns a
			// recovery of 0.
			TotalRec = 0;
			double[] Feed_Boron_0 = new double[noOfIterations];
			double[] PPM_Boron_0 = new double[noOfIterations];
			Total_Boron3 = new double[noOfIterations];
			Total_Fe = new double[noOfIterations];
			Total_PO4 = new double[noOfIterations];
			Total_SiO2 = new double[noOfIterations];
			Total_PPM = new double[noOfIterations];
			// ERROR is reset to 0 for every element and computed only in passes 2 and later, so in
			// passes 0 and 1 every element is flagged as converged. The check that reads those
			// flags runs only after pass 2.
			double ERROR = 0;

			Q_Element Q_Element_l;
			Q_Element_l = new Q_Element();

			// Holds the index of the element in progress. After a complete element loop it equals
			// No_M - 1, so Jf[k1, cb3_number_list_max + 1] is the last element's concentrate flow.
			int cb3_number_list_max = 0;

			// One flag per element, overwritten on every pass; it is true when that element's
			// relative flux error is below 0.0001.
			bool[] bParallelError = new bool[No_M];
			// Each pass re-solves every element from the same inlet. The pass index alone picks
			// the estimate strategy: closed form for pass 0, averaging for pass 1, extrapolation
			// from two earlier passes for the rest.
			for (int k1 = 0; k1 < noOfIterations; k1++)
			{
				Console.WriteLine("K loop is:" + k1.ToString());
				int i1;
				for (i1 = 0; i1 < No_M; i1++)
				{
					if (saveLogFile)
					{
						logValueFile.WriteLine("k=" + k1 + "=i=" + i1);
					}
					products product = new products();
					editCondition condition = new editCondition();

					// The inlet is reset on each element step but only takes effect at column 0.
					// Feed pressure FP0, feed flow Flow_F and the feed TDS from the last entry of
					// T_feed0 are the same for every pass.
					cb3_number_list_max = i1;
					FP[k1, 0] = FP0;
					T_feed[k1, 0] = T_feed0[noOfIterations-1];
					Jf[k1, 0] = Flow_F;

					double mixedAFence = 0;
					ERROR = 0;
					// Element geometry, water permeability A, the salt, boron, iron, phosphate and
					// silica permeabilities, the pressure-drop law and the flux correction mode
					// are reloaded from the element number, T, FF and PF on every pass.
					Q_Element_l.Element(ref ElementArea[k1, i1], ref SpacerThickness[k1, i1], ref LeafWidth[k1, i1], ref LeafCount[k1, i1],
						ref HydraulicDiameter[k1, i1], ref A[k1, i1], ref SaltPermeability[k1, i1], ref BoronPermeability[k1, i1],
						ref PressureDropCoef[k1, i1], ref PressureDropExponent[k1, i1], ref FluxCorrectionMode[k1, i1], ref FePermeability[k1, i1],
						ref PO4Permeability[k1, i1], ref SiO2Permeability[k1, i1], ref mixedAFence,
						T, FF, PF, ElementNO[k1, i1]);
					// Both lists are reloaded for every element on every pass. The product is
					// the element's catalogue entry (its No equals the element number), as in
					// Q_Element. First throws if no product matches, and this first lookup is not
					// inside a try block.
					List<products> productList = new List<products>();
					productList = loadProductList();

					List<editCondition> editConditionList = new List<editCondition>();
					editConditionList = loadConditionList();

					product = productList.Where(p => p.No == (int)ElementNO[k1, i1]).First();
					// Pass 0: a closed-form first estimate of each element's flux, with no earlier
					// pass to draw on.
					if (k1 == 0)
					{
						// Cross-flow velocity: the per-day flow is divided down to seconds and
						// cubic metres (3.785 / 1000 per gallon), then divided by the channel
						// cross-section built from spacer thickness, leaf width, leaf count and
						// 0.0254 metres per inch.
						Velocity[k1, i1] = Jf[k1, i1] / 24 / 60 / 60 * 3.785 / 1000 / (SpacerThickness[k1, i1] / 1000 * LeafWidth[k1, i1] * LeafCount[k1, i1] * 0.0254 * 0.0254);
						// Osmotic pressure of the element's feed. It uses the TDS, absolute
						// temperature 273 + T and the 0.0821 gas factor, with 14.7 turning
						// atmospheres into psi as the note above says, and is scaled by OS_C.
						T_OP3[k1, i1] = 1.8 * (T_feed[k1, i1] / 55850) * 0.0821 * ((273 + T) * 14.7) * OS_C;
						// First water-permeability estimate, lowered as osmotic pressure rises.
						// The product-specific curves below replace it in every case except a name
						// whose third token is ES and whose fourth is L, so only there does Flux
						// use this value.
						AA[k1, i1] = A[k1, i1] * (1 - 0.000505 * T_OP3[k1, i1]);
						// Density rises from 1000 by TDS / 1000, and viscosity scales Visco by a
						// small density-and-TDS term. Both feed the Reynolds number.
						Density[k1, i1] = 1000 + T_feed[k1, i1] / 1000;
						Viscosity[k1, i1] = Visco * (1 + 0.001625 * Density[k1, i1] * (T_feed[k1, i1] / 10000) / 100);
						Re[k1, i1] = Velocity[k1, i1] * Density[k1, i1] * HydraulicDiameter[k1, i1] / Viscosity[k1, i1];
						// Sc uses a diffusivity of 1e-9. Sh follows 0.12·Re^0.875·Sc^0.25 unless
						// one of the name checks below selects the 0.866 and 0.233 exponents.
						Sc[k1, i1] = Viscosity[k1, i1] / Density[k1, i1] / 1e-9;
						Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.875) * Q_Math.MathPow(Sc[k1, i1], 0.25);
						// Both name checks apply the same formula, so a match on either one is
						// enough to switch the exponents.
						if (product.productsName.Contains("SW 440 R G2 L") || product.productsName.Contains("UHP RO"))
						{
							Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.866) * Q_Math.MathPow(Sc[k1, i1], 0.233);
						}
						if (product.productsName.Contains("SW 440 R") ||
							product.productsName.Contains("SW 440 GR") ||
							product.productsName.Contains("SW 440 SR") ||
							product.productsName.Contains("SW 440 R G2") ||
							product.productsName.Contains("SW 440 GR G2") ||
							product.productsName.Contains("SW 440 SR G2") ||
							product.productsName.Contains("SW 440 ES") ||
							product.productsName.Contains("SW 440 ES G2")
						)
						{
							Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.866) * Q_Math.MathPow(Sc[k1, i1], 0.233);
						}

						// Sh·1e-9 / hydraulic diameter gives Km in metres per second. Here it is
						// then divided by the factor that turns N_Flux units into metres per
						// second, so Km and N_Flux share units in pass 0. Later passes keep Km in
						// metres per second and convert the flux instead.
						Km[k1, i1] = Sh[k1, i1] * 0.000000001 / HydraulicDiameter[k1, i1] / (3.785 / 1000 * 10.76 / 24 / 60 / 60);
						// ElementGPM is the per-day flow divided by 1440, i.e. a per-minute flow.
						// The pressure drop is PressureDropCoef·flow^PressureDropExponent, taken
						// at inlet flow in this pass.
						ElementGPM[k1, i1] = (Jf[k1, i1] / 24 / 60);
						Pressuredrop[k1, i1] = PressureDropCoef[k1, i1] * Q_Math.MathPow(ElementGPM[k1, i1], PressureDropExponent[k1, i1]);
						// Net driving pressure: feed pressure minus osmotic pressure, permeate
						// back pressure and half the element's pressure drop, which gives the
						// pressure at the element's midpoint.
						NDP[k1, i1] = (FP[k1, i1] - T_OP3[k1, i1] - Perm_back_pressure - Pressuredrop[k1, i1] / 2);
						// A negative NDP is replaced by half of a known value. The first element
						// halves lastNDP and later elements halve the previous element's NDP, so a
						// previous value of 40 gives 20.
						if (NDP[k1, i1] < 0)
						{
							if (i1 == 0)
							{
								NDP[k1, i1] = (0.5 * lastNDP);
								// With no positive value to halve, a new feed pressure is proposed
								// and the element loop ends, which also ends the outer loop after
								// pass 0. Example: FP0 100, osmotic 30, back pressure 5 and drop
								// 10 give 50 + 30 + 5 + 5 = 90.
								if (NDP[k1, i1] == 0 && lastNDP == 0)
								{
									FP0 = 0.5 * FP0 + T_OP3[k1, i1] + Perm_back_pressure + Pressuredrop[k1, i1] / 2;
									newFP0 = FP0;
									isErrorCondition = true;
									break;
								}
							}
							else
							{
								NDP[k1, i1] = (0.5 * NDP[k1, i1 - 1]);
							}

						}
						// The flux estimate J solves a·J² + b·J + c = 0 built from permeability,
						// osmotic pressure, area, inlet flow and Km, taking the +sqrt root.
						// Example: a = 1, b = 2, c = −8 gives (−2 + 6) / 2 = 2.
						QuadCoefA[k1, i1] = AA[k1, i1] * T_OP3[k1, i1] * ElementArea[k1, i1] / (2 * Km[k1, i1] * Jf[k1, i1]);
						QuadCoefB[k1, i1] = 1 + (AA[k1, i1] * T_OP3[k1, i1] * ElementArea[k1, i1] / (2 * Jf[k1, i1])) + (AA[k1, i1] * T_OP3[k1, i1] / Km[k1, i1]);
						QuadCoefC[k1, i1] = AA[k1, i1] * T_OP3[k1, i1] - AA[k1, i1] * (FP[k1, i1] - Perm_back_pressure);
						N_Flux[k1, i1] = (-QuadCoefB[k1, i1] + Q_Math.MathPow(Q_Math.MathPow(QuadCoefB[k1, i1], 2) - 4 * QuadCoefA[k1, i1] * QuadCoefC[k1, i1], 0.5)) / (2 * QuadCoefA[k1, i1]);
						// A negative root falls back to 75% of a known flux: lastN_Flux for the
						// first element, or the previous element's flux for later ones.
						if (N_Flux[k1, i1] < 0)
						{
							if (i1 == 0)
							{
								N_Flux[k1, i1] = 0.75 * lastN_Flux;
							}
							else
							{
								N_Flux[k1, i1] = 0.75 * N_Flux[k1, i1 - 1];
							}
						}
						// Element recovery as a percentage of inlet flow. Above 75 the flux is cut
						// by 0.75 until it is not. Example: Jf 1000, area 400, flux 2.5 gives
						// 100%; after one cut the flux is 1.875 and recovery exactly 75, which
						// stops the loop.
						ElementRec[k1, i1] = (N_Flux[k1, i1] * ElementArea[k1, i1] / Jf[k1, i1] * 100);
						if (ElementRec[k1, i1] > 75)
						{
							do
							{
								N_Flux[k1, i1] = 0.75 * (N_Flux[k1, i1]);
								ElementRec[k1, i1] = (N_Flux[k1, i1] * ElementArea[k1, i1] / Jf[k1, i1] * 100);
							} while (ElementRec[k1, i1]  > 75);
						}
						// Concentration polarisation in pass 0 is the simple form 1 + J/Km; later
						// passes use an exponential form.
						Polar[k1, i1] = 1 + N_Flux[k1, i1] / Km[k1, i1];
						// Membrane-surface TDS uses the log-mean factor −ln(1 − r)/r times feed
						// TDS and polarisation. Example: r = 0.10 gives 1.054, so Cm ≈
						// 1.054·T_feed·Polar.
						Cm[k1, i1] = (-1) * Q_Math.log(1 - ElementRec[k1, i1] / 100) / (ElementRec[k1, i1] / 100) * T_feed[k1, i1] * Polar[k1, i1];
						System.Console.WriteLine("Cm[k,i]:" + Cm[k1, i1].ToString());
						// Pass 0 permeate TDS is SaltPermeability·Beta/N_Flux·Cm. Later passes use
						// IonicFactor·Beta/(IonicFactor·Beta + N_Flux)·Cm instead.
						PPM[k1, i1] = SaltPermeability[k1, i1] * Beta / N_Flux[k1, i1] * Cm[k1, i1];
						// Concentrate flow handed to the next element is inlet flow minus permeate
						// flow; NaN or a negative value is clamped to 0.
						Jf[k1, i1 + 1] = Jf[k1, i1] - N_Flux[k1, i1] * ElementArea[k1, i1];
						if (double.IsNaN(Jf[k1, i1 + 1]))
						{
							Jf[k1, i1 + 1] = 0;
						}
						else
						{
							if (Jf[k1, i1 + 1] < 0)
							{
								Jf[k1, i1 + 1] = 0;
							}
						}
						// The next element's inlet velocity is computed with this element's
						// geometry.
						Velocity[k1, i1 + 1] = Jf[k1, i1 + 1] / 24 / 60 / 60 * 3.785 / 1000 / (SpacerThickness[k1, i1] / 1000 * LeafWidth[k1, i1] * LeafCount[k1, i1] * 0.0254 * 0.0254);
						// Salt mass balance: TDS entering minus TDS leaving in the permeate,
						// divided by the remaining flow. Example: 2000 TDS at 1000 flow, permeate
						// flow 100 at 20 TDS gives (2,000,000 − 2,000) / 900 = 2220.
						T_feed[k1, i1 + 1] = (T_feed[k1, i1] * Jf[k1, i1] - N_Flux[k1, i1] * ElementArea[k1, i1] * PPM[k1, i1]) / Jf[k1, i1 + 1];
						AvgFeed[k1, i1] = (T_feed[k1, i1] + T_feed[k1, i1 + 1]) / 2;
						// Feed pressure drops by the full element loss for the next element. A
						// negative result sets isFPErrorCondition and stops the element loop, and
						// the outer loop then stops as well.
						FP[k1, i1 + 1] = FP[k1, i1] - Pressuredrop[k1, i1];
						if (FP[k1, i1 + 1] < 0)
						{
							isFPErrorCondition = true;
							break;
						}
						// The test condition is the entry whose No equals product.testCondition
						// parsed as an int. Some names then get a fixed FeedPressure, which only
						// matters later when choosing the fallback salt curve. On any exception a
						// message box is shown and the editCondition created for this element is
						// kept.
						try
						{
							product = productList.Where(p => p.No == (int)ElementNO[k1, i1]).First();
							condition = editConditionList.Where(p => p.No == int.Parse(product.testCondition)).First();
							if (product.productsName.Contains("BW 400 ES L"))
							{
								condition.FeedPressure = 148.64;
							}
							else if (product.productsName.Contains("BW 440 ES L"))
							{
								condition.FeedPressure = 148.62;
							}
							if (product.productsName.Contains("BW 400 ES G2"))
							{
								condition.FeedPressure = 148.64;
							}
							else if (product.productsName.Contains("BW 440 ES G2"))
							{
								condition.FeedPressure = 148.62;
							}
							if (product.productsName == "NF 9" || product.productsName.Contains("NF 9"))
							{
								condition.FeedPressure = 85;
							}

						}
						catch (Exception ex)
						{
							System.Windows.Forms.MessageBox.Show(ex.Message);
						}

						// The name is split on spaces: the third token in upper case becomes
						// rosalt and the fourth becomes membrane. Names containing certain family
						// tokens are first swapped for a fixed token list, giving rosalt UES and
						// no membrane, or rosalt R and membrane G2. In each pair of branches the
						// length test changes nothing.
						string[] combine = product.productsName.Split(' ');
						string rosalt = String.Empty;
						string membrane = String.Empty;

						if (combine.Length == 2 && product.productsName.Contains("NF"))
						{
							combine = "BW 400 UES".Split(' ');
						}
						else if (combine.Length > 2 && product.productsName.Contains("NF"))
						{
							combine = "BW 400 UES".Split(' ');
						}
						else if (combine.Length == 2 && product.productsName.Contains("MOST"))
						{
							combine = "BW 400 R G2".Split(' ');
						}
						else if (product.productsName.Contains("MOST"))
						{
							combine = "BW 400 R G2".Split(' ');
						}
						else if (combine.Length == 2 && product.productsName.Contains("MaxRO"))
						{
							combine = "BW 400 R G2".Split(' ');
						}
						else if (product.productsName.Contains("MaxRO"))
						{
							combine = "BW 400 R G2".Split(' ');
						}
						// A name with fewer than three tokens throws on combine[2]. The empty
						// catch leaves rosalt and membrane empty, which sends the switches below
						// to their default curves.
						try
						{

							if (combine.Length <= 3)
							{
								rosalt = combine[2].ToUpper();
							}
							else
							{
								rosalt = combine[2].ToUpper();
								membrane = combine[3].ToUpper();
							}
						}
						catch
						{

						}
						// The seawater and UHPRO water types share a two-piece linear
						// water-permeability curve in T_OP3. The pieces meet near 0.4619 at 900.
						// Example: T_OP3 = 500 gives factor 0.8687.
						if (product.waterType == WaterType.SeaWater)
						{
							if (T_OP3[k1, i1] < 900)
							{
								AA[k1, i1] = A[k1, i1] * (-0.00101709558 * T_OP3[k1, i1] + 1.377243393645);
							}
							else
							{
								AA[k1, i1] = A[k1, i1] * ((-0.000449926 * T_OP3[k1, i1]) + 0.866790754);
							}
						}
						else if (product.waterType == WaterType.UHPROWater)
						{
							if (T_OP3[k1, i1] < 900)
							{
								AA[k1, i1] = A[k1, i1] * (-0.00101709558 * T_OP3[k1, i1] + 1.377243393645);
							}
							else
							{
								AA[k1, i1] = A[k1, i1] * ((-0.000449926 * T_OP3[k1, i1]) + 0.866790754);
							}
						}
						else
						{
							// Other water types choose by token count and rosalt. With three or
							// fewer tokens, UES has its own thresholds and everything else takes
							// the default line; T_OP3 = 100 on the default line gives 0.8690.
							if (combine.Length <= 3)
							{

								switch (rosalt)
								{
									case "UES":
										if (product.productsName == "NF 9" || product.productsName.Contains("NF 9"))
										{
											if (T_OP3[k1, i1] <= 28)
											{
												AA[k1, i1] = A[k1, i1];
											}
											else
											{
												AA[k1, i1] = A[k1, i1] * ((-0.0010231109 * T_OP3[k1, i1]) + 1.028749415);
												if (saveLogFile)
												{
													logValueFile.WriteLine("AA[k, i] = A[k, i] * (-0.0010231109 * T_OP3[k, i] + 1.028749415);");
													logValueFile.WriteLine("A[k, i] = " + A[k1, i1]);
													logValueFile.WriteLine("T_OP3[k, i] = " + T_OP3[k1, i1]);
												}
											}
										}
										else
										{
											if (T_OP3[k1, i1] < 24.4)
											{
												AA[k1, i1] = A[k1, i1];
											}
											else
											{
												AA[k1, i1] = A[k1, i1] * ((-0.002290888 * T_OP3[k1, i1]) + 1.0560784767);
											}
										}
										break;
									default:
										AA[k1, i1] = A[k1, i1] * ((-0.001705613 * T_OP3[k1, i1]) + 1.03953851);
										break;
								}
							}
							else
							{
								// With four or more tokens, R with DURA or G2, and AFR with G2,
								// use a log curve up to T_OP3 130 and a line above it. ES with L
								// keeps the pass-0 value, and every other combination takes the
								// default line.
								switch (rosalt)
								{
									case "R":
										switch (membrane)
										{
											case "DURA":
												if (T_OP3[k1, i1] <= 130)
												{
													AA[k1, i1] = A[k1, i1] * ((-0.0094505267 * Math.Log(T_OP3[k1, i1])) + 1.03506282);
												}
												else
												{
													AA[k1, i1] = A[k1, i1] * ((-0.0015290838 * T_OP3[k1, i1]) + 1.1833511053);
												}
												break;
											case "G2":
												if (T_OP3[k1, i1] <= 130)
												{
													AA[k1, i1] = A[k1, i1] * ((-0.0094505267 * Math.Log(T_OP3[k1, i1])) + 1.03506282);
												}
												else
												{
													AA[k1, i1] = A[k1, i1] * ((-0.0015290838 * T_OP3[k1, i1]) + 1.1833511053);
												}
												break;
											default:
												AA[k1, i1] = A[k1, i1] * ((-0.001705613 * T_OP3[k1, i1]) + 1.03953851);
												break;
										}
										break;
									case "AFR":
										switch (membrane)
										{
											case "G2":
												if (T_OP3[k1, i1] <= 130)
												{
													AA[k1, i1] = A[k1, i1] * ((-0.0094505267 * Math.Log(T_OP3[k1, i1])) + 1.03506282);
												}
												else
												{
													AA[k1, i1] = A[k1, i1] * ((-0.0015290838 * T_OP3[k1, i1]) + 1.1833511053);
												}
												break;
											default:
												AA[k1, i1] = A[k1, i1] * ((-0.001705613 * T_OP3[k1, i1]) + 1.03953851);
												break;
										}
										break;
									case "ES":
										switch (membrane)
										{
											case "L":
												break;
											default:
												AA[k1, i1] = A[k1, i1] * ((-0.001705613 * T_OP3[k1, i1]) + 1.03953851);
												break;
										}
										break;
									default:
										AA[k1, i1] = A[k1, i1] * ((-0.001705613 * T_OP3[k1, i1]) + 1.03953851);
										break;
								}
							}
						}

						//IonicFactor
						if (product.waterType == WaterType.SeaWater)
						{
							if (Cm[k1, i1] > 19073)
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1];
							}
							else if (Cm[k1, i1] > 1714 && Cm[k1, i1] <= 19073)
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0810154178 * Math.Log(Cm[k1, i1]) + 0.2015088867);
							}
							else if (Cm[k1, i1] > 240 && Cm[k1, i1] <= 1714)
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (3.752E-07 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0010405317 * Cm[k1, i1] + 1.4860544252);
							}
							//<= 240
							else
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (-0.0066100499 * Cm[k1, i1] + 2.8436051909);
							}
							switch (rosalt)
							{
								case "ES":
									IonicFactor[k1, i1] = IonicFactor[k1, i1] *
										(0.0040328564 * Q_Math.MathPow(pH, 4) + -0.1106368771 * Q_Math.MathPow(pH, 3) + 1.1495919122 * Q_Math.MathPow(pH, 2) + -5.42457803 * pH + 10.9523138341);
									break;
							}
						}
						else if (product.waterType == WaterType.UHPROWater)
						{
							if (Cm[k1, i1] > 19073)
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1];
							}
							else if (Cm[k1, i1] > 1714 && Cm[k1, i1] <= 19073)
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0810154178 * Math.Log(Cm[k1, i1]) + 0.2015088867);
							}
							else if (Cm[k1, i1] > 240 && Cm[k1, i1] <= 1714)
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (3.752E-07 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0010405317 * Cm[k1, i1] + 1.4860544252);
							}
							//<= 240
							else
							{
								IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (-0.0066100499 * Cm[k1, i1] + 2.8436051909);
							}
							switch (rosalt)
							{
								case "ES":
									IonicFactor[k1, i1] = IonicFactor[k1, i1] *
										(0.0040328564 * Q_Math.MathPow(pH, 4) + -0.1106368771 * Q_Math.MathPow(pH, 3) + 1.1495919122 * Q_Math.MathPow(pH, 2) + -5.42457803 * pH + 10.9523138341);
									break;
							}
						}
						else
						{
							// factorFound records whether a product-specific branch set
							// IonicFactor. When it stays false, the curve is chosen from the test
							// condition's FeedPressure instead.
							var factorFound = false;
							if(combine.Length <= 3)
							{
								switch (rosalt)
								{
									case "UES":
										if (product.productsName == "NF 9" || product.productsName.Contains("NF 9"))
										{
											if (Cm[k1, i1] >= 2613.5)
											{
												IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.9556164791 * Math.Log(Cm[k1, i1]) - 6.5418233545);
											}
											else if (Cm[k1, i1] >= 131.5 && Cm[k1, i1] < 2613.5)
											{
												IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (-3.34E-08 * Q_Math.MathPow(Cm[k1, i1], 2) + 0.000393099 * Cm[k1, i1] + 0.1879976694);
											}
											else // < 131.5 
											{
												IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (-0.0059557064 * Cm[k1, i1] + 1);
											}
										}
										else
										{
											if (Cm[k1, i1] >= 2713)
											{
												IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.889774824188068 * Math.Log(Cm[k1, i1]) - 6.03039220013511);
											}
											else if (Cm[k1, i1] >= 216 && Cm[k1, i1] < 2713)
											{
												IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (3.10419E-09 * Q_Math.MathPow(Cm[k1, i1], 2) + 0.000150221267199 * Cm[k1, i1] + 0.570623390909876);
											}
											else // < 216
											{
												IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (2.56666E-05 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0186455098 * Cm[k1, i1] + 3.4467058753);
											}
										}
										// Both UES sub-branches end with the same pH sextic
										// multiplier.
										IonicFactor[k1, i1] = IonicFactor[k1, i1] *
													(0.0004371545 * Q_Math.MathPow(pH, 6) + -0.0198890083 * Q_Math.MathPow(pH, 5) + 0.3730853095 * Q_Math.MathPow(pH, 4) +
													-3.6987457614 * Q_Math.MathPow(pH, 3) + 20.5353673784 * Q_Math.MathPow(pH, 2) + -61.0822018509 * pH + 78.0880701382);
										factorFound = true;
										break;
								}
							}
							else
							{
								// R with DURA or G2, and AFR with G2, share Cm bands at 405, 1100
								// and 2563. At pH up to 5 they multiply by a power law in pH, and
								// above 5 by a sextic. Any other membrane leaves factorFound
								// false.
								switch (rosalt)
								{
									case "R":
										switch (membrane)
										{
											case "DURA":
												factorFound = true;
												if (Cm[k1, i1] <= 405)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000092704 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0090713711 * Cm[k1, i1] + 3.0561181564);
												}
												else if (Cm[k1, i1] > 405 && Cm[k1, i1] <= 1100)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000001034 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0002733199 * Cm[k1, i1] + 0.995796447);
												}
												else if (Cm[k1, i1] > 1100 && Cm[k1, i1] <= 2563)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0001058864 * Cm[k1, i1] + 0.7051140218);
												}
												else if (Cm[k1, i1] > 2563)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.6663823943 * Math.Log(Cm[k1, i1]) - 4.2591420904);
												}
												if (pH <= 5)
												{
													IonicFactor[k1, i1] = IonicFactor[k1, i1] * (403.4481854596 * Q_Math.MathPow(pH, -3.3801016433));
												}
												else
												{
													IonicFactor[k1, i1] = IonicFactor[k1, i1] *
														 (0.0009422883 * Q_Math.MathPow(pH, 6) + -0.034982161 * Q_Math.MathPow(pH, 5) + 0.5072339391 * Q_Math.MathPow(pH, 4) +
														-3.5680850481 * Q_Math.MathPow(pH, 3) + 12.0752607008 * Q_Math.MathPow(pH, 2) + -15.6029300134 * pH + 1.60312319409994);
												}
												break;
											case "G2":
												factorFound = true;
												if (Cm[k1, i1] <= 405)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000092704 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0090713711 * Cm[k1, i1] + 3.0561181564);
												}
												else if (Cm[k1, i1] > 405 && Cm[k1, i1] <= 1100)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000001034 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0002733199 * Cm[k1, i1] + 0.995796447);
												}
												else if (Cm[k1, i1] > 1100 && Cm[k1, i1] <= 2563)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0001058864 * Cm[k1, i1] + 0.7051140218);
												}
												else if (Cm[k1, i1] > 2563)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.6663823943 * Math.Log(Cm[k1, i1]) - 4.2591420904);
												}
												if (pH <= 5)
												{
													IonicFactor[k1, i1] = IonicFactor[k1, i1] * (403.4481854596 * Q_Math.MathPow(pH, -3.3801016433));
												}
												else
												{
													IonicFactor[k1, i1] = IonicFactor[k1, i1] *
														 (0.0009422883 * Q_Math.MathPow(pH, 6) + -0.034982161 * Q_Math.MathPow(pH, 5) + 0.5072339391 * Q_Math.MathPow(pH, 4) +
														-3.5680850481 * Q_Math.MathPow(pH, 3) + 12.0752607008 * Q_Math.MathPow(pH, 2) + -15.6029300134 * pH + 1.60312319409994);
												}
												break;
										}
										break;
									case "AFR":
										switch (membrane)
										{
											case "G2":
												factorFound = true;
												if (Cm[k1, i1] <= 405)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000092704 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0090713711 * Cm[k1, i1] + 3.0561181564);
												}
												else if (Cm[k1, i1] > 405 && Cm[k1, i1] <= 1100)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000001034 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0002733199 * Cm[k1, i1] + 0.995796447);
												}
												else if (Cm[k1, i1] > 1100 && Cm[k1, i1] <= 2563)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0001058864 * Cm[k1, i1] + 0.7051140218);
												}
												else if (Cm[k1, i1] > 2563)
												{
													IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.6663823943 * Math.Log(Cm[k1, i1]) - 4.2591420904);
												}
												if (pH <= 5)
												{
													IonicFactor[k1, i1] = IonicFactor[k1, i1] * (403.4481854596 * Q_Math.MathPow(pH, -3.3801016433));
												}
												else
												{
													IonicFactor[k1, i1] = IonicFactor[k1, i1] *
														 (0.0009422883 * Q_Math.MathPow(pH, 6) + -0.034982161 * Q_Math.MathPow(pH, 5) + 0.5072339391 * Q_Math.MathPow(pH, 4) +
														-3.5680850481 * Q_Math.MathPow(pH, 3) + 12.0752607008 * Q_Math.MathPow(pH, 2) + -15.6029300134 * pH + 1.60312319409994);
												}
												break;
										}
										break;
								}
							}
							// Fallback by test condition: FeedPressure 125 takes the UES-style
							// curves, and 150 or one of the listed names takes the 405/1100/2563
							// bands with a different pH sextic. The next branch also tests 150, so
							// it is entered only through its name checks; the final else uses a
							// steeper power law at low pH.
							if (!factorFound)
							{
								if(condition.FeedPressure == 125)
								{
									if (Cm[k1, i1] >= 2713)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.889774824188068 * Math.Log(Cm[k1, i1]) - 6.03039220013511);
									}
									else if (Cm[k1, i1] >= 216 && Cm[k1, i1] < 2713)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (3.10419E-09 * Q_Math.MathPow(Cm[k1, i1], 2) + 0.000150221267199 * Cm[k1, i1] + 0.570623390909876);
									}
									else // < 216
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (2.56666E-05 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0186455098 * Cm[k1, i1] + 3.4467058753);
									}
									IonicFactor[k1, i1] = IonicFactor[k1, i1] * (0.0004371545 * Q_Math.MathPow(pH, 6) + -0.0198890083 * Q_Math.MathPow(pH, 5) + 0.3730853095 * Q_Math.MathPow(pH, 4) +
														-3.6987457614 * Q_Math.MathPow(pH, 3) + 20.5353673784 * Q_Math.MathPow(pH, 2) + -61.0822018509 * pH + 78.0880701382);
								}
								else if(condition.FeedPressure == 150 || product.productsName.Contains("BW 400 ES L") || product.productsName.Contains("BW 440 ES L"))
								{
									if (Cm[k1, i1] <= 405)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000092704 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0090713711 * Cm[k1, i1] + 3.0561181564);
									}
									else if (Cm[k1, i1] > 405 && Cm[k1, i1] <= 1100)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000001034 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0002733199 * Cm[k1, i1] + 0.995796447);
									}
									else if (Cm[k1, i1] > 1100 && Cm[k1, i1] <= 2563)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0001058864 * Cm[k1, i1] + 0.7051140218);
									}
									else if (Cm[k1, i1] > 2563)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.6663823943 * Math.Log(Cm[k1, i1]) - 4.2591420904);
									}
									if (pH <= 5)
									{
										IonicFactor[k1, i1] = IonicFactor[k1, i1] * (403.4481854596 * Q_Math.MathPow(pH, -3.3801016433));
									}
									else
									{
										IonicFactor[k1, i1] = IonicFactor[k1, i1] *
											 (0.0055813883 * Q_Math.MathPow(pH, 6) + -0.2448059482 * Q_Math.MathPow(pH, 5) + 4.4303370094 * Q_Math.MathPow(pH, 4) +
											-42.3610243027 * Q_Math.MathPow(pH, 3) + 225.9247347677 * Q_Math.MathPow(pH, 2) + -638.2822499907 * pH + 749.064741865001);

									}
								}
								else if(condition.FeedPressure == 150 || product.productsName.Contains("BW 400 ES G2") || product.productsName.Contains("BW 440 ES G2"))
								{
									if (Cm[k1, i1] <= 405)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000092704 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0090713711 * Cm[k1, i1] + 3.0561181564);
									}
									else if (Cm[k1, i1] > 405 && Cm[k1, i1] <= 1100)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000001034 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0002733199 * Cm[k1, i1] + 0.995796447);
									}
									else if (Cm[k1, i1] > 1100 && Cm[k1, i1] <= 2563)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0001058864 * Cm[k1, i1] + 0.7051140218);
									}
									else if (Cm[k1, i1] > 2563)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.6663823943 * Math.Log(Cm[k1, i1]) - 4.2591420904);
									}
									if (pH <= 5)
									{
										IonicFactor[k1, i1] = IonicFactor[k1, i1] * (403.4481854596 * Q_Math.MathPow(pH, -3.3801016433));
									}
									else
									{
										IonicFactor[k1, i1] = IonicFactor[k1, i1] *
											 (0.0055813883 * Q_Math.MathPow(pH, 6) + -0.2448059482 * Q_Math.MathPow(pH, 5) + 4.4303370094 * Q_Math.MathPow(pH, 4) +
											-42.3610243027 * Q_Math.MathPow(pH, 3) + 225.9247347677 * Q_Math.MathPow(pH, 2) + -638.2822499907 * pH + 749.064741865001);
									}
								}
								else
								{
									if (Cm[k1, i1] <= 405)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000092704 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0090713711 * Cm[k1, i1] + 3.0561181564);
									}
									else if (Cm[k1, i1] > 405 && Cm[k1, i1] <= 1100)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0000001034 * Q_Math.MathPow(Cm[k1, i1], 2) + -0.0002733199 * Cm[k1, i1] + 0.995796447);
									}
									else if (Cm[k1, i1] > 1100 && Cm[k1, i1] <= 2563)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.0001058864 * Cm[k1, i1] + 0.7051140218);
									}
									else if (Cm[k1, i1] > 2563)
									{
										IonicFactor[k1, i1] = SaltPermeability[k1, i1] * (0.6663823943 * Math.Log(Cm[k1, i1]) - 4.2591420904);
									}
									if (pH <= 5)
									{
										IonicFactor[k1, i1] = IonicFactor[k1, i1] * (38170.4669936884 * Q_Math.MathPow(pH, -6.0771553215));
									}
									else
									{
										IonicFactor[k1, i1] = IonicFactor[k1, i1] *
											(0.0009422883 * Q_Math.MathPow(pH, 6) + -0.034982161 * Q_Math.MathPow(pH, 5) + 0.5072339391 * Q_Math.MathPow(pH, 4) +
											-3.5680850481 * Q_Math.MathPow(pH, 3) + 12.0752607008 * Q_Math.MathPow(pH, 2) + -15.6029300134 * pH + 1.60312319409994);
									}
								}
							}
						}
						// Flux implied by the pressures is AA·NDP, multiplied by (1 −
						// 0.000505·T_OP_ar) when the first element's correction mode is 1. T_OP_ar
						// is still 0 in pass 0, so that factor is 1 there.
						if (FluxCorrectionMode[0, 0] == 1)
						{
							Flux[k1, i1] = AA[k1, i1] * NDP[k1, i1] * (1 - 0.000505 * T_OP_ar[k1, i1]);
						}
						else
						{
							Flux[k1, i1] = AA[k1, i1] * NDP[k1, i1];
							if (saveLogFile)
							{
								logValueFile.WriteLine("Flux[k, i] = AA[k, i] * NDP[k, i];");
								logValueFile.WriteLine("AA[k, i] =" + AA[k1, i1]);
							}
						}
						// The per-element log block repeats in every pass. N_PPM and N_Cm stay 0
						// until pass 2.
						if (saveLogFile)
						{
							logValueFile.WriteLine("FP=" + FP[k1, i1]);
							logValueFile.WriteLine("JF=" + Jf[k1, i1]);
							logValueFile.WriteLine("NDP =" + NDP[k1, i1]);
							logValueFile.WriteLine("Flux=" + Flux[k1, i1]);
							logValueFile.WriteLine("N_Flux=" + N_Flux[k1, i1]);
							logValueFile.WriteLine("ElementRec=" + ElementRec[k1, i1]);

							logValueFile.WriteLine("N_PPM=" + N_PPM[k1, i1]);
							logValueFile.WriteLine("PPM=" + PPM[k1, i1]);
							logValueFile.WriteLine("N_Cm=" + N_Cm[k1, i1]);
							logValueFile.WriteLine("Cm=" + Cm[k1, i1]);
							logValueFile.WriteLine("T_OP_ar=" + T_OP_ar[k1, i1]);
							logValueFile.WriteLine("T_feed[k,i]=" + T_feed[k1, i1]);
							logValueFile.WriteLine("Sh[k,i] = " + Sh[k1, i1]);
							logValueFile.WriteLine("Polar[k,i] = " + Polar[k1, i1]);
						}
					}
					else if (k1 == 1)
					{
						if (Flux[k1 - 1, i1] < 0)
						{
							N_Flux[k1, i1] = N_Flux[k1 - 1, i1] / 2;
						}
						else
						{
							N_Flux[k1, i1] = (Flux[k1 - 1, i1] + N_Flux[k1 - 1, i1]) / 2;
						}
						// Water permeability and IonicFactor are computed only in pass 0 and
						// carried forward unchanged by this and every later pass.
						AA[k1, i1] = AA[k1 - 1, i1];
						IonicFactor[k1, i1] = IonicFactor[k1 - 1, i1];

						// Repeats until the midpoint NDP is non-negative. Each round caps
						// recovery, recomputes hydraulics, polarisation, Cm, PPM, osmotic
						// pressure, outlet flow and the averaged pressure drop. A negative
						// pressure even without osmotic pressure sets the FP error; otherwise a
						// negative NDP scales N_Flux by relax and repeats.
						while (true)
						{
							ElementRec[k1, i1] = (N_Flux[k1, i1] * ElementArea[k1, i1] / Jf[k1, i1] * 100);
							if (ElementRec[k1, i1] > 75)
							{
								do
								{
									N_Flux[k1, i1] = 0.75 * N_Flux[k1, i1];
									ElementRec[k1, i1] = (N_Flux[k1, i1] * ElementArea[k1, i1] / Jf[k1, i1] * 100);
								} while (ElementRec[k1, i1] > 75);
							}

							// Velocity is taken at mid-element by scaling the inlet flow by (1 −
							// r/200). At 20% recovery that is 0.9 of the inlet value.
							Velocity[k1, i1] = Jf[k1, i1] / 24 / 60 / 60 * 3.785 / 1000 * (1 - ElementRec[k1, i1] / 100 / 2) / 
								(SpacerThickness[k1, i1] / 1000 * LeafWidth[k1, i1] * LeafCount[k1, i1] * 0.0254 * 0.0254);

							// PermeateVelocity converts N_Flux to metres per second, so it can be
							// divided by Km, which these passes keep in metres per second.
							PermeateVelocity[k1, i1] = N_Flux[k1, i1] * 3.785 / 1000 * 10.76 / 24 / 60 / 60;
							// Density and viscosity use the TDS concentrated to mid-element,
							// T_feed/(1 − r/200).
							Density[k1, i1] = 1000 + T_feed[k1, i1] / (1 - ElementRec[k1, i1] / 100 / 2) / 1000;
							Viscosity[k1, i1] = Visco * (1 + 0.001625 * Density[k1, i1] * (T_feed[k1, i1] / (1 - ElementRec[k1, i1] / 100 / 2)) / 10000 / 100);
							Re[k1, i1] = Velocity[k1, i1] * Density[k1, i1] * HydraulicDiameter[k1, i1] / Viscosity[k1, i1];
							Sc[k1, i1] = Viscosity[k1, i1] / Density[k1, i1] / 1E-09;

							Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.875) * Q_Math.MathPow(Sc[k1, i1], 0.25);
							if (product.productsName.Contains("SW 440 R G2 L") || product.productsName.Contains("UHP RO"))
							{
								Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.866) * Q_Math.MathPow(Sc[k1, i1], 0.233);
							}
							if (product.productsName.Contains("SW 440 R") ||
								product.productsName.Contains("SW 440 GR") ||
								product.productsName.Contains("SW 440 SR") ||
								product.productsName.Contains("SW 440 R G2") ||
								product.productsName.Contains("SW 440 GR G2") ||
								product.productsName.Contains("SW 440 SR G2") ||
								product.productsName.Contains("SW 440 ES")
							)
							{
								Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.866) * Q_Math.MathPow(Sc[k1, i1], 0.233);
							}

							Km[k1, i1] = Sh[k1, i1] * 0.000000001 / (HydraulicDiameter[k1, i1]);
							// Polarisation uses exp(v/Km)·(1 − R) + R, where R is the previous
							// pass's permeate-to-average-feed TDS ratio. Example: v/Km = 0.1 and R
							// = 0.01 give 1.1052·0.99 + 0.01 = 1.1041.
							Polar[k1, i1] = Math.Exp(PermeateVelocity[k1, i1] / (Km[k1, i1])) *
								(1 - (PPM[k1 - 1, i1] / AvgFeed[k1 - 1, i1])) +
								(PPM[k1 - 1, i1] / AvgFeed[k1 - 1, i1]);
							Cm[k1, i1] = (-1) * Q_Math.log(1 - ElementRec[k1, i1] / 100) / (ElementRec[k1, i1] / 100) * 
								T_feed[k1, i1] * Polar[k1, i1];
							// Example: IonicFactor·Beta = 0.1, N_Flux = 9.9 and Cm = 1000 give
							// 0.1/10·1000 = 10.
							PPM[k1, i1] = IonicFactor[k1, i1] * Beta / (IonicFactor[k1, i1] * Beta + N_Flux[k1, i1]) * Cm[k1, i1];
							// Osmotic pressure now uses the difference between membrane-surface
							// and permeate TDS, not the bulk feed TDS.
							T_OP_ar[k1, i1] = 1.8 * ((Cm[k1, i1] - PPM[k1, i1]) / 55850) * 0.0821 * ((273 + T) * 14.7) * OS_C;

							Jf[k1, i1 + 1] = Jf[k1, i1] - N_Flux[k1, i1] * ElementArea[k1, i1];
							if (double.IsNaN(Jf[k1, i1 + 1]))
							{
								Jf[k1, i1 + 1] = 0;
							}
							else
							{
								if(Jf[k1, i1 + 1] < 0)
								{
									Jf[k1, i1 + 1] = 0;
								}
							}
							ElementGPM[k1, i1] =(Jf[k1, i1] / 24 / 60);
							// The pressure drop in these passes uses the mean of inlet and outlet
							// flow per minute.
							avgElementGPM = (Jf[k1, i1] + Jf[k1, i1 + 1]) / 2 / 24 / 60;
							Pressuredrop[k1, i1] = PressureDropCoef[k1, i1] * Q_Math.MathPow(avgElementGPM, PressureDropExponent[k1, i1]);
							// A negative value here, with osmotic pressure left out, means no flux
							// can help. The error flag is set and the retry loop ends.
							if ((FP[k1, i1] - Perm_back_pressure - (Pressuredrop[k1, i1] / 2)) < 0)
							{
								isFPErrorCondition = true;
								break;
							}
							if (!((FP[k1, i1] - T_OP_ar[k1, i1] - Perm_back_pressure - (Pressuredrop[k1, i1] / 2)) < 0))
							{
								break;
							}
							// Reached only while NDP is negative: N_Flux is scaled by relax and
							// the element is recomputed.
							N_Flux[k1, i1] = relax * N_Flux[k1, i1];

							if (saveLogFile)
							{
								logValueFile.WriteLine("*******************************************************************************");
								logValueFile.WriteLine("New NDP test condition");
								logValueFile.WriteLine("(FP[k, i] - T_OP_ar[k, i] - Perm_back_pressure - Pressuredrop[k, i] / 2) < 0");
								logValueFile.WriteLine("(FP[k, i] =" + FP[k1, i1]);
								logValueFile.WriteLine("T_OP_ar[k, i] =" + T_OP_ar[k1, i1]);
								logValueFile.WriteLine("Perm_back_pressure=" + Perm_back_pressure);
								logValueFile.WriteLine("Pressuredrop[k, i] =" + Pressuredrop[k1, i1]);
								logValueFile.WriteLine("(FP[k, i] - T_OP_ar[k, i] - Perm_back_pressure - Pressuredrop[k, i] / 2)=" + 
									(FP[k1, i1] - T_OP_ar[k1, i1] - Perm_back_pressure - Pressuredrop[k1, i1] / 2));
								logValueFile.WriteLine("N_Flux[k, i] = relax * N_Flux[k, i];");
								logValueFile.WriteLine("N_Flux[k, i] =" + N_Flux[k1, i1]);
								logValueFile.WriteLine("*******************************************************************************");
							}
						}
						// The FP error also ends the element loop, and the outer loop then stops
						// at its own check.
						if (isFPErrorCondition)
						{
							break;
						}
						// The accepted NDP gives the computed Flux, which the next pass compares
						// with N_Flux.
						NDP[k1, i1] = FP[k1, i1] - T_OP_ar[k1, i1] - Perm_back_pressure - Pressuredrop[k1, i1] / 2;

						if (FluxCorrectionMode[0, 0] == 1)
						{
							Flux[k1, i1] = AA[k1, i1] * NDP[k1, i1] * (1 - 0.000505 * T_OP_ar[k1, i1]);
						}
						else
						{
							Flux[k1, i1] = AA[k1, i1] * NDP[k1, i1];
						}

						// The outlet velocity, TDS mass balance and pressure for the next element
						// follow the same rules as in pass 0.
						Velocity[k1, i1 + 1] = Jf[k1, i1 + 1] / 24 / 60 / 60 * 3.785 / 1000 / 
							(SpacerThickness[k1, i1] / 1000 * LeafWidth[k1, i1] * LeafCount[k1, i1] * 0.0254 * 0.0254);
						T_feed[k1, i1 + 1] = ((T_feed[k1, i1] * Jf[k1, i1]) - (N_Flux[k1, i1] * ElementArea[k1, i1] * PPM[k1, i1])) / 
							Jf[k1, i1 + 1];
						AvgFeed[k1, i1] = (T_feed[k1, i1] + T_feed[k1, i1 + 1]) / 2;

						FP[k1, i1 + 1] = FP[k1, i1] - Pressuredrop[k1, i1];

						if (saveLogFile)
						{
							logValueFile.WriteLine("FP=" + FP[k1, i1]);
							logValueFile.WriteLine("JF=" + Jf[k1, i1]);
							logValueFile.WriteLine("NDP =" + NDP[k1, i1]);
							logValueFile.WriteLine("Flux=" + Flux[k1, i1]);
							logValueFile.WriteLine("N_Flux=" + N_Flux[k1, i1]);
							logValueFile.WriteLine("ElementRec=" + ElementRec[k1, i1]);

							logValueFile.WriteLine("N_PPM=" + N_PPM[k1, i1]);
							logValueFile.WriteLine("PPM=" + PPM[k1, i1]);
							logValueFile.WriteLine("N_Cm=" + N_Cm[k1, i1]);
							logValueFile.WriteLine("Cm=" + Cm[k1, i1]);
							logValueFile.WriteLine("T_OP_ar=" + T_OP_ar[k1, i1]);
							logValueFile.WriteLine("T_feed[k,i]=" + T_feed[k1, i1]);
							logValueFile.WriteLine("Sh[k,i] = " + Sh[k1, i1]);
							logValueFile.WriteLine("Polar[k,i] = " + Polar[k1, i1]);
						}
					}
					else
					{
						// Passes 2 and later start from the carried permeability factors and
						// extrapolate the flux guess from the two previous passes.
						AA[k1, i1] = AA[k1 - 1, i1];
						IonicFactor[k1, i1] = IonicFactor[k1 - 1, i1];

						// Otherwise the line through the two earlier (N_Flux, Flux) pairs is
						// intersected with Flux = N_Flux. Example: (10, 14) and (12, 13) give
						// 12.667. A result below 0 or above 1.5 times the last N_Flux is replaced
						// by the average of the last N_Flux and Flux.
						if (N_Flux[k1 - 1, i1] == Flux[k1 - 1, i1])
						{
							N_Flux[k1, i1] = N_Flux[k1 - 1, i1];
						}
						else
						{
							if((Flux[k1 - 2, i1] - (N_Flux[k1 - 2, i1] * (Flux[k1 - 2, i1] - Flux[k1 - 1, i1]) / (N_Flux[k1 - 2, i1] - N_Flux[k1 - 1, i1])))
											/ (1 - (Flux[k1 - 2, i1] - Flux[k1 - 1, i1]) / (N_Flux[k1 - 2, i1] - N_Flux[k1 - 1, i1])) < 0  || 
								((Flux[k1 - 2, i1] - (N_Flux[k1 - 2, i1] * (Flux[k1 - 2, i1] - Flux[k1 - 1, i1]) / (N_Flux[k1 - 2, i1] - N_Flux[k1 - 1, i1])))
												/ (1 - (Flux[k1 - 2, i1] - Flux[k1 - 1, i1]) / (N_Flux[k1 - 2, i1] - N_Flux[k1 - 1, i1])) > 1.5 * N_Flux[k1 - 1, i1]))
							{
								N_Flux[k1, i1] = (N_Flux[k1 - 1, i1] + Flux[k1 - 1, i1]) / 2;
							}
							else
							{
								N_Flux[k1, i1] = (Flux[k1 - 2, i1] - (N_Flux[k1 - 2, i1] * (Flux[k1 - 2, i1] - Flux[k1 - 1, i1]) / 
									(N_Flux[k1 - 2, i1] - N_Flux[k1 - 1, i1]))) / (1 - (Flux[k1 - 2, i1] - Flux[k1 - 1, i1]) /
									(N_Flux[k1 - 2, i1] - N_Flux[k1 - 1, i1]));
							}
						}

						// N_PPM and N_Cm smooth the permeate and surface TDS. Pass 2 averages
						// passes 0 and 1, and later passes average the last value with the running
						// value, so PPM 10 and 12 give 11, then 13 gives 12.
						if (k1 == 2)
						{
							N_PPM[k1, i1] = (PPM[k1 - 1, i1] + PPM[k1 - 2, i1]) / 2;
							N_Cm[k1, i1] = (Cm[k1 - 1, i1] + Cm[k1 - 2, i1]) / 2;
						}
						else
						{
							N_PPM[k1, i1] = (PPM[k1 - 1, i1] + N_PPM[k1 - 1, i1]) / 2;
							N_Cm[k1, i1] = (Cm[k1 - 1, i1] + N_Cm[k1 - 1, i1]) / 2;
						}
						while (true)
						{
							ElementRec[k1, i1] = N_Flux[k1, i1] * ElementArea[k1, i1] / Jf[k1, i1] * 100;
							if (ElementRec[k1, i1] > 75)
							{
								do
								{
									N_Flux[k1, i1] = 0.75 * N_Flux[k1, i1];
									ElementRec[k1, i1] = (N_Flux[k1, i1] * ElementArea[k1, i1] / Jf[k1, i1] * 100);
								} while (ElementRec[k1, i1] > 75);
							}
							Velocity[k1, i1] = Jf[k1, i1] / 24 / 60 / 60 * 3.785 / 1000 * (1 - ElementRec[k1, i1] / 100 / 2) / 
								(SpacerThickness[k1, i1] / 1000 * LeafWidth[k1, i1] * LeafCount[k1, i1] * 0.0254 * 0.0254);
							PermeateVelocity[k1, i1] = N_Flux[k1, i1] * 3.785 / 1000 * 10.76 / 24 / 60 / 60;
							// Density and viscosity here use the inlet TDS directly, without the
							// mid-element concentration used in pass 1.
							Density[k1, i1] = 1000 + T_feed[k1, i1] / 1000;
							Viscosity[k1, i1] = Visco * (1 + 0.001625 * Density[k1, i1] * (T_feed[k1, i1] / 10000) / 100);
							Re[k1, i1] = Velocity[k1, i1] * Density[k1, i1] * HydraulicDiameter[k1, i1] / Viscosity[k1, i1];
							Sc[k1, i1] = Viscosity[k1, i1] / Density[k1, i1] / 1E-09;
							Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.875) * Q_Math.MathPow(Sc[k1, i1], 0.25);
							if (product.productsName.Contains("SW 440 R G2 L") || product.productsName.Contains("UHP RO"))
							{
								Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.866) * Q_Math.MathPow(Sc[k1, i1], 0.233);
							}
							if (product.productsName.Contains("SW 440 R") ||
								product.productsName.Contains("SW 440 GR") ||
								product.productsName.Contains("SW 440 SR") ||
								product.productsName.Contains("SW 440 R G2") ||
								product.productsName.Contains("SW 440 GR G2") ||
								product.productsName.Contains("SW 440 SR G2") ||
								product.productsName.Contains("SW 440 ES")
							)
							{
								Sh[k1, i1] = 0.12 * Q_Math.MathPow(Re[k1, i1], 0.866) * Q_Math.MathPow(Sc[k1, i1], 0.233);
							}
							Km[k1, i1] = Sh[k1, i1] * 0.000000001 / (HydraulicDiameter[k1, i1]);
							// Polarisation uses the smoothed ratio N_PPM/N_Cm in place of the
							// previous pass's PPM/AvgFeed.
							Polar[k1, i1] = Math.Exp(PermeateVelocity[k1, i1] / (Km[k1, i1])) *
								(1 - (N_PPM[k1, i1] / N_Cm[k1, i1])) +
								(N_PPM[k1, i1] / N_Cm[k1, i1]);
							Cm[k1, i1] = (-1) * Q_Math.log(1 - ElementRec[k1, i1] / 100) / (ElementRec[k1, i1] / 100) * 
								T_feed[k1, i1] * Polar[k1, i1];
							PPM[k1, i1] = IonicFactor[k1, i1] * Beta / (IonicFactor[k1, i1] * Beta + N_Flux[k1, i1]) * Cm[k1, i1];

							T_OP_ar[k1, i1] = 1.8 * ((Cm[k1, i1] - PPM[k1, i1]) / 55850) * 0.0821 * ((273 + T) * 14.7) * OS_C;

							Jf[k1, i1 + 1] = Jf[k1, i1] - N_Flux[k1, i1] * ElementArea[k1, i1];
							if (double.IsNaN(Jf[k1, i1 + 1]))
							{
								Jf[k1, i1 + 1] = 0;
							}
							else
							{
								if(Jf[k1, i1 + 1] < 0)
								{
									Jf[k1, i1 + 1] = 0;
								}
							}
							ElementGPM[k1, i1] =(Jf[k1, i1] / 24 / 60);
							avgElementGPM = (Jf[k1, i1] + Jf[k1, i1 + 1]) / 2 / 24 / 60;
							Pressuredrop[k1, i1] = PressureDropCoef[k1, i1] * Q_Math.MathPow(avgElementGPM, PressureDropExponent[k1, i1]);
							if ((FP[k1, i1] - Perm_back_pressure - (Pressuredrop[k1, i1] / 2)) < 0)
							{
								isFPErrorCondition = true;
								break;
							}
							if (!((FP[k1, i1] - T_OP_ar[k1, i1] - Perm_back_pressure - (Pressuredrop[k1, i1] / 2)) < 0))
							{
								break;
							}
							N_Flux[k1, i1] = relax * N_Flux[k1, i1];

							if (saveLogFile)
							{
								logValueFile.WriteLine("*******************************************************************************");
								logValueFile.WriteLine("New NDP test condition");
								logValueFile.WriteLine("(FP[k, i] - T_OP_ar[k, i] - Perm_back_pressure - Pressuredrop[k, i] / 2) < 0");
								logValueFile.WriteLine("(FP[k, i] =" + FP[k1, i1]);
								logValueFile.WriteLine("T_OP_ar[k, i] =" + T_OP_ar[k1, i1]);
								logValueFile.WriteLine("Perm_back_pressure=" + Perm_back_pressure);
								logValueFile.WriteLine("Pressuredrop[k, i] =" + Pressuredrop[k1, i1]);
								logValueFile.WriteLine("(FP[k, i] - T_OP_ar[k, i] - Perm_back_pressure - Pressuredrop[k, i] / 2)=" + 
									(FP[k1, i1] - T_OP_ar[k1, i1] - Perm_back_pressure - Pressuredrop[k1, i1] / 2));
								logValueFile.WriteLine("N_Flux[k, i] = relax * N_Flux[k, i];");
								logValueFile.WriteLine("N_Flux[k, i] =" + N_Flux[k1, i1]);
								logValueFile.WriteLine("*******************************************************************************");
							}
						}
						if (isFPErrorCondition)
						{
							break;
						}
						NDP[k1, i1] = FP[k1, i1] - T_OP_ar[k1, i1] - Perm_back_pressure - Pressuredrop[k1, i1] / 2;

						// PPM2 is the permeate TDS recomputed from the smoothed N_Cm. It is only
						// printed below.
						PPM2[k1, i1] = IonicFactor[k1, i1] * Beta / (IonicFactor[k1, i1] * Beta + N_Flux[k1, i1]) * N_Cm[k1, i1];
						if (FluxCorrectionMode[0, 0] == 1)
						{
							Flux[k1, i1] = AA[k1, i1] * NDP[k1, i1] * (1 - 0.000505 * T_OP_ar[k1, i1]);
						}
						else
						{
							Flux[k1, i1] = AA[k1, i1] * NDP[k1, i1];
						}

						// NegativeFlux is cleared on every element of these passes and not set
						// true anywhere in this method.
						NegativeFlux = false;
						Velocity[k1, i1 + 1] = Jf[k1, i1 + 1] / 24 / 60 / 60 * 3.785 / 1000 / (SpacerThickness[k1, i1] / 1000 * LeafWidth[k1, i1] * LeafCount[k1, i1] * 0.0254 * 0.0254);
						T_feed[k1, i1 + 1] = (T_feed[k1, i1] * Jf[k1, i1] - N_Flux[k1, i1] * ElementArea[k1, i1] * PPM[k1, i1]) / Jf[k1, i1 + 1];
						AvgFeed[k1, i1] = (T_feed[k1, i1] + T_feed[k1, i1 + 1]) / 2;
						FP[k1, i1 + 1] = FP[k1, i1] - Pressuredrop[k1, i1];
						// Relative gap between the estimated and computed flux. Example: 10 and
						// 10.0005 give about 5e-5, under the 0.0001 threshold.
						ERROR = Math.Abs((N_Flux[k1, i1] - Flux[k1, i1])) / ((N_Flux[k1, i1] + Flux[k1, i1]) / 2);

						if (saveLogFile)
						{
							logValueFile.WriteLine("FP=" + FP[k1, i1]);
							logValueFile.WriteLine("JF=" + Jf[k1, i1]);
							logValueFile.WriteLine("NDP =" + NDP[k1, i1]);
							logValueFile.WriteLine("Flux=" + Flux[k1, i1]);
							logValueFile.WriteLine("N_Flux=" + N_Flux[k1, i1]);
							logValueFile.WriteLine("ElementRec=" + ElementRec[k1, i1]);

							logValueFile.WriteLine("N_PPM=" + N_PPM[k1, i1]);
							logValueFile.WriteLine("PPM=" + PPM[k1, i1]);
							logValueFile.WriteLine("N_Cm=" + N_Cm[k1, i1]);
							logValueFile.WriteLine("Cm=" + Cm[k1, i1]);
							logValueFile.WriteLine("T_OP_ar=" + T_OP_ar[k1, i1]);
							logValueFile.WriteLine("T_feed[k,i]=" + T_feed[k1, i1]);
							logValueFile.WriteLine("Sh[k,i] = " + Sh[k1, i1]);
							logValueFile.WriteLine("Polar[k,i] = " + Polar[k1, i1]);
						}
					}
					if (ERROR<0.0001)
					{
						bParallelError[i1] = true;
					}
					else
					{
						bParallelError[i1] = false;
					}

					// Boron uses the computed Flux rather than N_Flux. Permeate is B/(Flux +
					// B)·surface concentration, so B = 0.5, Flux = 9.5 and surface 4 give 0.2, and
					// the concentrate follows by mass balance over Jf[k1, i1 + 1].
					if (i1 == 0)   // Effect of boron on RO permeate
					{
						BoronFeed[k1, i1] = Uncharged.BOH3;
						BoronCm[k1, i1] = Polar[k1, i1] * BoronFeed[k1, i1];
						BoronPermeate[k1, i1] = BoronPermeability[k1, i1] / (Flux[k1, i1] + BoronPermeability[k1, i1]) * BoronCm[k1, i1];
						BoronConcentrate[k1, i1] = ((BoronFeed[k1, i1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * BoronPermeate[k1, i1])) / Jf[k1, i1 + 1];
					}
					else
					{
						BoronCm[k1, i1] = Polar[k1, i1] * BoronConcentrate[k1, i1 - 1];
						BoronPermeate[k1, i1] = BoronPermeability[k1, i1] / (Flux[k1, i1] + BoronPermeability[k1, i1]) * BoronCm[k1, i1];
						BoronConcentrate[k1, i1] = ((BoronConcentrate[k1, i1 - 1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * BoronPermeate[k1, i1])) /
							Jf[k1, i1 + 1];
					}
					// A second boron estimate polarises the average of the element's inlet and
					// outlet boron. The pass total averages both estimates.
					if (i1 == 0)
					{
						BoronPolar[k1, i1] = Polar[k1, i1] * (1 - BoronPermeate[k1, i1] / ((BoronConcentrate[k1, i1] + Uncharged.BOH3) / 2)) +
							BoronPermeate[k1, i1] / ((BoronConcentrate[k1, i1] + Uncharged.BOH3) / 2);
						BoronCm2[k1, i1] = (BoronConcentrate[k1, i1] + Uncharged.BOH3) / 2 * BoronPolar[k1, i1];
						BoronPermeate2[k1, i1] = BoronPermeability[k1, i1] / (Flux[k1, i1] + BoronPermeability[k1, i1]) * BoronCm2[k1, i1];
						BoronConcentrate2[k1, i1] = (Jf[k1, i1] * Uncharged.BOH3 - Flux[k1, i1] * ElementArea[k1, i1] * BoronPermeate2[k1, i1]) / Jf[k1, i1 + 1];
					}
					else
					{
						BoronPolar[k1, i1] = Polar[k1, i1] * (1 - BoronPermeate[k1, i1] / ((BoronConcentrate[k1, i1] + BoronConcentrate[k1, i1 - 1]) / 2)) +
							BoronPermeate[k1, i1] / ((BoronConcentrate[k1, i1] + BoronConcentrate[k1, i1 - 1]) / 2);
						BoronCm2[k1, i1] = (BoronConcentrate[k1, i1] + BoronConcentrate2[k1, i1 - 1]) / 2 * BoronPolar[k1, i1];
						BoronPermeate2[k1, i1] = BoronPermeability[k1, i1] / (Flux[k1, i1] + BoronPermeability[k1, i1]) * BoronCm2[k1, i1];
						BoronConcentrate2[k1, i1] = (Jf[k1, i1] * BoronConcentrate2[k1, i1 - 1] - Flux[k1, i1] * ElementArea[k1, i1] * BoronPermeate2[k1, i1]) / Jf[k1, i1 + 1];
					}
					// Iron, phosphate and silica take their surface concentration from the salt
					// ratio Cm/T_feed times the inlet concentration, without a polarisation of
					// their own.
					if (i1 == 0)  // Effect of Fe on RO permeate
					{
						FeFeed[k1, i1] = CB2.Fe;
						FeCm[k1, i1] = Cm[k1, i1] / T_feed[k1, i1] * FeFeed[k1, i1];
						FePermeate[k1, i1] = FePermeability[k1, i1] / (Flux[k1, i1] + FePermeability[k1, i1]) * FeCm[k1, i1];
						FeConcentrate[k1, i1] = ((FeFeed[k1, i1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * FePermeate[k1, i1])) / Jf[k1, i1 + 1];
					}
					else
					{
						FeCm[k1, i1] = Cm[k1, i1] / T_feed[k1, i1] * FeConcentrate[k1, i1 - 1];
						FePermeate[k1, i1] = FePermeability[k1, i1] / (Flux[k1, i1] + FePermeability[k1, i1]) * FeCm[k1, i1];

						FeConcentrate[k1, i1] = ((FeConcentrate[k1, i1 - 1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * FePermeate[k1, i1])) / 
							Jf[k1, i1 + 1];
					}
					if (i1 == 0)  // Effect of PO4 on RO permeate
					{
						PO4Feed[k1, i1] = CB2.PO4;
						PO4Cm[k1, i1] = Cm[k1, i1] / T_feed[k1, i1] * PO4Feed[k1, i1];
						PO4Permeate[k1, i1] = PO4Permeability[k1, i1] / (Flux[k1, i1] + PO4Permeability[k1, i1]) * PO4Cm[k1, i1];

						PO4Concentrate[k1, i1] = ((PO4Feed[k1, i1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * PO4Permeate[k1, i1])) / Jf[k1, i1 + 1];
					}
					else
					{
						PO4Cm[k1, i1] = Cm[k1, i1] / T_feed[k1, i1] * PO4Concentrate[k1, i1 - 1];
						PO4Permeate[k1, i1] = PO4Permeability[k1, i1] / (Flux[k1, i1] + PO4Permeability[k1, i1]) * PO4Cm[k1, i1];

						PO4Concentrate[k1, i1] = ((PO4Concentrate[k1, i1 - 1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * PO4Permeate[k1, i1])) / 
							Jf[k1, i1 + 1];
					}
					if (i1 == 0)  // Effect of SiO2 on RO permeate
					{
						SiO2Feed[k1, i1] = CB2.SiO2;
						SiO2Cm[k1, i1] = Cm[k1, i1] / T_feed[k1, i1] * SiO2Feed[k1, i1];
						SiO2Permeate[k1, i1] = SiO2Permeability[k1, i1] / (Flux[k1, i1] + SiO2Permeability[k1, i1]) * SiO2Cm[k1, i1];
						SiO2Concentrate[k1, i1] = ((SiO2Feed[k1, i1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * SiO2Permeate[k1, i1])) / Jf[k1, i1 + 1];
					}
					else
					{
						SiO2Cm[k1, i1] = Cm[k1, i1] / T_feed[k1, i1] * SiO2Concentrate[k1, i1 - 1];
						SiO2Permeate[k1, i1] = SiO2Permeability[k1, i1] / (Flux[k1, i1] + SiO2Permeability[k1, i1]) * SiO2Cm[k1, i1];
						SiO2Concentrate[k1, i1] = ((SiO2Concentrate[k1, i1 - 1] * Jf[k1, i1]) - (Flux[k1, i1] * ElementArea[k1, i1] * SiO2Permeate[k1, i1])) / 
							Jf[k1, i1 + 1];
					}

					// Permeate flow is the drop in feed flow across the element. Multiplying it by
					// each permeate concentration gives the loads that the pass totals sum.
					Per_flow[k1, i1] = Jf[k1, i1] - Jf[k1, i1 + 1];
					Per_PPM[k1, i1] = Per_flow[k1, i1] * PPM[k1, i1];
					BoronPermeateFlow[k1, i1] = BoronPermeate[k1, i1] * Per_flow[k1, i1];
					BoronPermeateFlow2[k1, i1] = BoronPermeate2[k1, i1] * Per_flow[k1, i1];
					FePermeateFlow[k1, i1] = FePermeate[k1, i1] * Per_flow[k1, i1];
					PO4PermeateFlow[k1, i1] = PO4Permeate[k1, i1] * Per_flow[k1, i1];
					SiO2PermeateFlow[k1, i1] = SiO2Permeate[k1, i1] * Per_flow[k1, i1];
				}

				// An error in pass 0 or an FP error in any pass ends the run, leaving that pass's
				// totals unwritten.
				if ((k1 == 0) & (isErrorCondition))
				{
					break;
				}
				if ((k1 == 0) & (isFPErrorCondition))
				{
					break;
				}
				if ((isFPErrorCondition))
				{
					break;
				}

				// Totals are flow-weighted averages of row k1. Example: flows 100 and 50 at 10 and
				// 20 TDS give (1000 + 1000) / 150 = 13.33.
				Total_PPM[k1] = Q_Math.SumArray(Per_PPM, k1) / Q_Math.SumArray(Per_flow, k1);
				Feed_Boron_0[k1] = Q_Math.SumArray(BoronPermeateFlow, k1) / Q_Math.SumArray(Per_flow, k1);
				PPM_Boron_0[k1] = Q_Math.SumArray(BoronPermeateFlow2, k1) / Q_Math.SumArray(Per_flow, k1);
				Total_Boron3[k1] = (Feed_Boron_0[k1] + PPM_Boron_0[k1]) / 2;
				Total_Fe[k1] = Q_Math.SumArray(FePermeateFlow, k1) / Q_Math.SumArray(Per_flow, k1);
				Total_PO4[k1] = Q_Math.SumArray(PO4PermeateFlow, k1) / Q_Math.SumArray(Per_flow, k1);
				Total_SiO2[k1] = Q_Math.SumArray(SiO2PermeateFlow, k1) / Q_Math.SumArray(Per_flow, k1);

				// Overall recovery from the feed flow and the last element's concentrate: 1000 in
				// and 550 out gives 45%.
				TotalRec = (Jf[k1, 0] - Jf[k1, cb3_number_list_max + 1]) / Jf[k1, 0] * 100;

				// After pass 2, the run counts as converged only when every element's flag is
				// true; the scan stops at the first false one.
				if (k1 > 2)
				{
					bool bCheckParallelError = false;
					for (int indexParallelError = 0; indexParallelError < No_M; indexParallelError++)
					{
						if (bParallelError[indexParallelError])
						{
							bCheckParallelError = true;
						}
						else
						{
							bCheckParallelError = false;
							break;
						}
					}
					if (bCheckParallelError == true)
					{
						// The converged row is copied into every later row so they all report the
						// same result. When k1 is already the last pass, nothing is copied and the
						// loop ends anyway.
						if (k1 < noOfIterations - 1)
						{
							for (int indexCopyToNextArray = k1 + 1; indexCopyToNextArray <= (noOfIterations - 1); indexCopyToNextArray++)
							{

								Total_PPM[indexCopyToNextArray] = Total_PPM[k1];
								Total_Fe[indexCopyToNextArray] = Total_Fe[k1];
								Total_PO4[indexCopyToNextArray] = Total_PO4[k1];
								Total_SiO2[indexCopyToNextArray] = Total_SiO2[k1];
								Total_Boron3[indexCopyToNextArray] = Total_Boron3[k1];
								Feed_Boron_0[indexCopyToNextArray] = Feed_Boron_0[k1];
								PPM_Boron_0[indexCopyToNextArray] = PPM_Boron_0[k1];
								Total_Fe[indexCopyToNextArray] = Total_Fe[k1];
								Total_PO4[indexCopyToNextArray] = Total_PO4[k1];
								Total_SiO2[indexCopyToNextArray] = Total_SiO2[k1];
								Total_PPM[indexCopyToNextArray] = Total_PPM[k1];
								// Columns 0 to No_M are copied, which includes the outlet column.
								// T_feed column 0 takes that row's own T_feed0 entry instead of
								// the converged value.
								for (int indexCopyToNextArray1 = 0; indexCopyToNextArray1 <= No_M; indexCopyToNextArray1++)
								{
									ElementArea[indexCopyToNextArray, indexCopyToNextArray1] = ElementArea[k1, indexCopyToNextArray1];
									SpacerThickness[indexCopyToNextArray, indexCopyToNextArray1] = SpacerThickness[k1, indexCopyToNextArray1];
									LeafWidth[indexCopyToNextArray, indexCopyToNextArray1] = LeafWidth[k1, indexCopyToNextArray1];
									LeafCount[indexCopyToNextArray, indexCopyToNextArray1] = LeafCount[k1, indexCopyToNextArray1];
									HydraulicDiameter[indexCopyToNextArray, indexCopyToNextArray1] = HydraulicDiameter[k1, indexCopyToNextArray1];
									A[indexCopyToNextArray, indexCopyToNextArray1] = A[k1, indexCopyToNextArray1];
									SaltPermeability[indexCopyToNextArray, indexCopyToNextArray1] = SaltPermeability[k1, indexCopyToNextArray1];
									BoronPermeability[indexCopyToNextArray, indexCopyToNextArray1] = BoronPermeability[k1, indexCopyToNextArray1];
									PressureDropCoef[indexCopyToNextArray, indexCopyToNextArray1] = PressureDropCoef[k1, indexCopyToNextArray1];
									PressureDropExponent[indexCopyToNextArray, indexCopyToNextArray1] = PressureDropExponent[k1, indexCopyToNextArray1];
									FluxCorrectionMode[indexCopyToNextArray, indexCopyToNextArray1] = FluxCorrectionMode[k1, indexCopyToNextArray1];
									FePermeability[indexCopyToNextArray, indexCopyToNextArray1] = FePermeability[k1, indexCopyToNextArray1];
									PO4Permeability[indexCopyToNextArray, indexCopyToNextArray1] = PO4Permeability[k1, indexCopyToNextArray1];
									SiO2Permeability[indexCopyToNextArray, indexCopyToNextArray1] = SiO2Permeability[k1, indexCopyToNextArray1];
									T_OP_ar[indexCopyToNextArray, indexCopyToNextArray1] = T_OP_ar[k1, indexCopyToNextArray1];
									Velocity[indexCopyToNextArray, indexCopyToNextArray1] = Velocity[k1, indexCopyToNextArray1];
									AA[indexCopyToNextArray, indexCopyToNextArray1] = AA[k1, indexCopyToNextArray1];
									Density[indexCopyToNextArray, indexCopyToNextArray1] = Density[k1, indexCopyToNextArray1];
									Viscosity[indexCopyToNextArray, indexCopyToNextArray1] = Viscosity[k1, indexCopyToNextArray1];
									Re[indexCopyToNextArray, indexCopyToNextArray1] = Re[k1, indexCopyToNextArray1];
									Sc[indexCopyToNextArray, indexCopyToNextArray1] = Sc[k1, indexCopyToNextArray1];
									Sh[indexCopyToNextArray, indexCopyToNextArray1] = Sh[k1, indexCopyToNextArray1];
									Km[indexCopyToNextArray, indexCopyToNextArray1] = Km[k1, indexCopyToNextArray1];
									ElementGPM[indexCopyToNextArray, indexCopyToNextArray1] = ElementGPM[k1, indexCopyToNextArray1];
									QuadCoefA[indexCopyToNextArray, indexCopyToNextArray1] = QuadCoefA[k1, indexCopyToNextArray1];
									QuadCoefB[indexCopyToNextArray, indexCopyToNextArray1] = QuadCoefB[k1, indexCopyToNextArray1];
									QuadCoefC[indexCopyToNextArray, indexCopyToNextArray1] = QuadCoefC[k1, indexCopyToNextArray1];
									Cm[indexCopyToNextArray, indexCopyToNextArray1] = Cm[k1, indexCopyToNextArray1];
									AvgFeed[indexCopyToNextArray, indexCopyToNextArray1] = AvgFeed[k1, indexCopyToNextArray1];
									IonicFactor[indexCopyToNextArray, indexCopyToNextArray1] = IonicFactor[k1, indexCopyToNextArray1];
									PermeateVelocity[indexCopyToNextArray, indexCopyToNextArray1] = PermeateVelocity[k1, indexCopyToNextArray1];
									N_Flux[indexCopyToNextArray, indexCopyToNextArray1] = N_Flux[k1, indexCopyToNextArray1];
									N_Cm[indexCopyToNextArray, indexCopyToNextArray1] = N_Cm[k1, indexCopyToNextArray1];
									PPM2[indexCopyToNextArray, indexCopyToNextArray1] = PPM2[k1, indexCopyToNextArray1];
									BoronFeed[indexCopyToNextArray, indexCopyToNextArray1] = BoronFeed[k1, indexCopyToNextArray1];
									BoronCm[indexCopyToNextArray, indexCopyToNextArray1] = BoronCm[k1, indexCopyToNextArray1];
									BoronPermeate[indexCopyToNextArray, indexCopyToNextArray1] = BoronPermeate[k1, indexCopyToNextArray1];
									BoronConcentrate[indexCopyToNextArray, indexCopyToNextArray1] = BoronConcentrate[k1, indexCopyToNextArray1];
									FeFeed[indexCopyToNextArray, indexCopyToNextArray1] = FeFeed[k1, indexCopyToNextArray1];
									FeCm[indexCopyToNextArray, indexCopyToNextArray1] = FeCm[k1, indexCopyToNextArray1];
									FePermeate[indexCopyToNextArray, indexCopyToNextArray1] = FePermeate[k1, indexCopyToNextArray1];
									FeConcentrate[indexCopyToNextArray, indexCopyToNextArray1] = FeConcentrate[k1, indexCopyToNextArray1];
									PO4Feed[indexCopyToNextArray, indexCopyToNextArray1] = PO4Feed[k1, indexCopyToNextArray1];
									PO4Cm[indexCopyToNextArray, indexCopyToNextArray1] = PO4Cm[k1, indexCopyToNextArray1];
									PO4Permeate[indexCopyToNextArray, indexCopyToNextArray1] = PO4Permeate[k1, indexCopyToNextArray1];
									PO4Concentrate[indexCopyToNextArray, indexCopyToNextArray1] = PO4Concentrate[k1, indexCopyToNextArray1];
									SiO2Feed[indexCopyToNextArray, indexCopyToNextArray1] = SiO2Feed[k1, indexCopyToNextArray1];
									SiO2Cm[indexCopyToNextArray, indexCopyToNextArray1] = SiO2Cm[k1, indexCopyToNextArray1];
									SiO2Permeate[indexCopyToNextArray, indexCopyToNextArray1] = SiO2Permeate[k1, indexCopyToNextArray1];
									SiO2Concentrate[indexCopyToNextArray, indexCopyToNextArray1] = SiO2Concentrate[k1, indexCopyToNextArray1];
									BoronPermeateFlow[indexCopyToNextArray, indexCopyToNextArray1] = BoronPermeateFlow[k1, indexCopyToNextArray1];
									BoronPermeateFlow2[indexCopyToNextArray, indexCopyToNextArray1] = BoronPermeateFlow2[k1, indexCopyToNextArray1];
									FePermeateFlow[indexCopyToNextArray, indexCopyToNextArray1] = FePermeateFlow[k1, indexCopyToNextArray1];
									PO4PermeateFlow[indexCopyToNextArray, indexCopyToNextArray1] = PO4PermeateFlow[k1, indexCopyToNextArray1];
									SiO2PermeateFlow[indexCopyToNextArray, indexCopyToNextArray1] = SiO2PermeateFlow[k1, indexCopyToNextArray1];
									BoronPolar[indexCopyToNextArray, indexCopyToNextArray1] = BoronPolar[k1, indexCopyToNextArray1];
									BoronCm2[indexCopyToNextArray, indexCopyToNextArray1] = BoronCm2[k1, indexCopyToNextArray1];
									BoronPermeate2[indexCopyToNextArray, indexCopyToNextArray1] = BoronPermeate2[k1, indexCopyToNextArray1];
									BoronConcentrate2[indexCopyToNextArray, indexCopyToNextArray1] = BoronConcentrate2[k1, indexCopyToNextArray1];

									FP[indexCopyToNextArray, indexCopyToNextArray1] = FP[k1, indexCopyToNextArray1];
									Flux[indexCopyToNextArray, indexCopyToNextArray1] = Flux[k1, indexCopyToNextArray1];
									NDP[indexCopyToNextArray, indexCopyToNextArray1] = NDP[k1, indexCopyToNextArray1];
									Jf[indexCopyToNextArray, indexCopyToNextArray1] = Jf[k1, indexCopyToNextArray1];
									T_OP3[indexCopyToNextArray, indexCopyToNextArray1] = T_OP3[k1, indexCopyToNextArray1];
									Pressuredrop[indexCopyToNextArray, indexCopyToNextArray1] = Pressuredrop[k1, indexCopyToNextArray1];
									ElementRec[indexCopyToNextArray, indexCopyToNextArray1] = ElementRec[k1, indexCopyToNextArray1];
									Polar[indexCopyToNextArray, indexCopyToNextArray1] = Polar[k1, indexCopyToNextArray1];
									if (indexCopyToNextArray1 == 0)
									{
										T_feed[indexCopyToNextArray, indexCopyToNextArray1] = T_feed0[indexCopyToNextArray];
									}
									else
									{
										T_feed[indexCopyToNextArray, indexCopyToNextArray1] = T_feed[k1, indexCopyToNextArray1];
									}
									PPM[indexCopyToNextArray, indexCopyToNextArray1] = PPM[k1, indexCopyToNextArray1];
									Per_flow[indexCopyToNextArray, indexCopyToNextArray1] = Per_flow[k1, indexCopyToNextArray1];
									Per_PPM[indexCopyToNextArray, indexCopyToNextArray1] = Per_PPM[k1, indexCopyToNextArray1];
								}
							}
							break;
						}
					}
				}
				Console.WriteLine("K " + k1.ToString() + " end");
			}
			// The console dump that follows prints the full pass-by-element arrays after the loop,
			// including rows that were never reached when the run stopped early.
			Console.WriteLine("");

			Console.WriteLine("Flux");
			Console.WriteLine(Q_Math.printArray(Flux, Flux.GetLength(0), Flux.GetLength(1)));
			Console.WriteLine("N_Flux");
			Console.WriteLine(Q_Math.printArray(N_Flux, N_Flux.GetLength(0), N_Flux.GetLength(1)));
			Console.WriteLine("Polar");
			Console.WriteLine(Q_Math.printArray(Polar, Polar.GetLength(0), Polar.GetLength(1)));
			Console.WriteLine("Cm");
			Console.WriteLine(Q_Math.printArray(Cm, Cm.GetLength(0), Cm.GetLength(1)));
			Console.WriteLine("PPM");
			Console.WriteLine(Q_Math.printArray(PPM, PPM.GetLength(0), PPM.GetLength(1)));
			Console.WriteLine("PPM2");
			Console.WriteLine(Q_Math.printArray(PPM2, PPM2.GetLength(0), PPM2.GetLength(1)));
			Console.WriteLine("T_OP-ar");
			Console.WriteLine(Q_Math.printArray(T_OP_ar, T_OP_ar.GetLength(0), T_OP_ar.GetLength(1)));
			Console.WriteLine("Element GPM");
			Console.WriteLine(Q_Math.printArray(ElementGPM, ElementGPM.GetLength(0), ElementGPM.GetLength(1)));
			Console.WriteLine("Pressure Drop");
			Console.WriteLine(Q_Math.printArray(Pressuredrop, Pressuredrop.GetLength(0), Pressuredrop.GetLength(1)));
			Console.WriteLine("NDP");
			Console.WriteLine(Q_Math.printArray(NDP, NDP.GetLength(0), NDP.GetLength(1)));
			Console.WriteLine("FP");
			Console.WriteLine(Q_Math.printArray(FP, FP.GetLength(0), FP.GetLength(1)));
			Console.WriteLine("Jf");
			Console.WriteLine(Q_Math.printArray(Jf, Jf.GetLength(0), Jf.GetLength(1)));
			Console.WriteLine("Per_flow");
			Console.WriteLine(Q_Math.printArray(Per_flow, Per_flow.GetLength(0), Per_flow.GetLength(1)));
			Console.WriteLine("Per_PPM");
			Console.WriteLine(Q_Math.printArray(Per_PPM, Per_PPM.GetLength(0), Per_PPM.GetLength(1)));
			Console.WriteLine("Total_PPM");
			Console.WriteLine(Q_Math.printArray(Total_PPM));
			Console.WriteLine("TotalRec");
			Console.WriteLine(Q_Math.printArray(Total_PPM));

			// The log ends with a separator and is flushed and closed only when it was opened.
			if (saveLogFile)
			{
				logValueFile.WriteLine("================================================");
				logValueFile.Flush();
				logValueFile.Close();
			}
		}
	}
}
