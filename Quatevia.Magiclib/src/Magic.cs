/*
 * Pseudonymises one input line at a time: a format code read at a fixed position picks one of four
 * processors, the line is length-checked and cut to the format's minimum size, and the processor's
 * output is wrapped in a seal. The result lands in AnoHosp; lines with an unknown code or a bad
 * length get MagicConstants.NULL_SUPPORTED instead. The file methods call Init, pass each
 * non-blank input line through Process, write one output line per input line, and call Cleanup in
 * finally. The processors and the selected oVidHospBase are static, so every Magic instance shares
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pseudo.Legacy;
using Quatevia.Magiclib;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace Quatevia.Magiclib
{
	public class Magic
	{
		#region Private Archi OOPS IVdH
		/// <summary>
		/// Created by the first constructor call and reused by every later instance, since the
		/// constructor only fills fields that are still null.
		/// </summary>
		private static VidHospV014 oVidHospV014;
		private static VidIppAnonymizer oVidIppI00B;
		private static VidHospV013 oVidHospV013;

		private static IppAnonymizer oVidIppI00A;
		#endregion

		#region Private
		private List<string> _supportedFormat;
		/// <summary>
		/// Process(List) points this at the processor matching the line's code, and CreateSeal
		/// reads its AnoHospStr. CreateSeal is only meaningful after that processor has run.
		/// </summary>
		private static VidHospBase oVidHospBase;
        private string _vidHosp; // External internal to OOPS Architecture
        private string _anoHosp; // External internal to OOPS Architecture
        private string _vidHospFile; // External internal to OOPS Architecture
		private string _vidIppFile; // External internal to OOPS Architecture
		private string _anoHospFile; // External internal to OOPS Architecture
		#endregion
		#region Constructor
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Magic()
		{
			// Starting empty lets Process read VidHosp.Length before any input is set. A null
			// assigned later would throw there instead.
			VidHosp = string.Empty;
            AnoHosp = string.Empty;
            _supportedFormat = MagicConstants.SUPPORTED_FORMAT_LIST;
            if (oVidHospV014 == null) oVidHospV014 = new VidHospV014();
			if (oVidIppI00B == null) oVidIppI00B = new VidIppAnonymizer();
			if (oVidHospV013 == null) oVidHospV013 = new VidHospV013();
			if (oVidIppI00A == null) oVidIppI00A = new IppAnonymizer();
		}
		#endregion
		#region Public OOPS Architecture
		public string VidHosp { get => _vidHosp; set => _vidHosp = value; }
		public string AnoHosp { get => _anoHosp; set => _anoHosp = value; }
		public string VidHospFile { get => _vidHospFile; set => _vidHospFile = value; }
		public string VidIppFile { get => _vidIppFile; set => _vidIppFile = value; }
		public string AnoHospFile { get => _anoHospFile; set => _anoHospFile = value; }

		public List<string> Supportedformat { get => _supportedFormat; set => _supportedFormat = value; }
		#endregion
		#region Private
		/// <summary>
		/// Builds the seal from MagicConstants.HELLO_SEAL using the CRC32 hex of ID_VER_MAGIC, the
		/// CRC32 hex of the processor's output, and the output itself. Each check value is 8 hex
		/// characters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CreateSeal() 
		{
			try
			{
				// Ajout ANOMAGIC / VIDMAGIC de la signature
				AnoHosp = string.Format(MagicConstants.HELLO_SEAL, MagicSign.ComputeCrc32Hex(MagicConstants.ID_VER_MAGIC), MagicSign.ComputeCrc32Hex(oVidHospBase.AnoHospStr), oVidHospBase.AnoHospStr);
			}
			catch 
			{
				throw;
			}
		}
		#endregion
		#region Process
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Init()
		{
			try
			{
				// Cleanup releases only the Pseudo.Legacy state; nothing here releases Anonym1.
				// ProcessFile brackets its work with this pair.
				Anonym1.Init(MagicConstants.PRIVATE_SIGN_KEY);
				Anonym.InitPseudoCnam();					// Init Pseudo.Legacy
			}
			catch 
			{
				throw;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Cleanup()
		{
			try
			{
				Anonym.ReleasePseudoCnam();
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Goes on only when VidHosp is longer than LG_MIN. Process(List) repeats that check.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Process()
		{
			// Default format MAGIC 2.0
            if (VidHosp.Length > MagicConstants.LG_MIN) Process(Supportedformat); // Default
            else AnoHosp = MagicConstants.NULL_SUPPORTED;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Process(List<string> supportefFormat)
		{
			// Init INITIAL HOSP REDUCING SIZE AND VALUE
			int initSize = MagicConstants.LG_MIN;
			// Every case that reaches the range check overwrites both bounds, and the default case
			// returns before it, so -1 is never compared.
			int endSize = -1;

			// Check Only in start if GRCODE is supported
			if (VidHosp.Length > MagicConstants.LG_MIN && supportefFormat.Contains(VidHosp.Substring(MagicConstants.POS_NO_FMT, MagicConstants.LG_NO_FMT).ToUpper()))
			{
				// The code is uppercased, so "v014" matches "V014". A code also has to appear in
				// the list checked above; one that is listed but has no case here gets
				// NULL_SUPPORTED.
				switch (VidHosp.Substring(MagicConstants.POS_NO_FMT, MagicConstants.LG_NO_FMT).ToUpper())
				{
					case "V013":
						initSize = MagicConstants.LG_MIN_VID_HOSP_V013;
						endSize = MagicConstants.LG_MAX_VID_HOSP_V013;
                        // Assigning the static field picks which subclass's CreateAno runs through
                        // VidHospBase.Process.
                        oVidHospBase = oVidHospV013;
                        break;
					case "V014":
						initSize = MagicConstants.LG_MIN_VID_HOSP_V014;
						endSize = MagicConstants.LG_MAX_VID_HOSP_V014;
						oVidHospBase = oVidHospV014;
						break;
					case "I00A":
						initSize = MagicConstants.LG_MIN_VID_IPP_I00A;
						endSize = MagicConstants.LG_MAX_VID_IPP_I00A;
						oVidHospBase = oVidIppI00A;
						break;
					case "I00B":
						initSize = MagicConstants.LG_MIN_VID_IPP_I00B;
						endSize = MagicConstants.LG_MAX_VID_IPP_I00B;
						oVidHospBase = oVidIppI00B;
						break;
					default:
						// grcode not supported
						AnoHosp = MagicConstants.NULL_SUPPORTED;
						return;
				}
				// The length must fall within [initSize, endSize]. Only the first initSize
				// characters are processed, and anything beyond them is dropped. For code "I00B"
				// the line must be exactly 135 characters.
				if (VidHosp.Length >= initSize && VidHosp.Length <= endSize)
                {
					// Latest Only VID MAGIC (with static key before)
					oVidHospBase.VidHospStr = VidHosp.Substring(0, initSize);

					// Polymorphism here internal instancied class
					oVidHospBase.Process();

					// Runs after the processor so the seal sees that line's fresh AnoHospStr
					// rather than the previous line's.
					CreateSeal();
				}
				else 
				{
					AnoHosp = MagicConstants.NULL_SUPPORTED;
				}
			}
			else
			{
				AnoHosp = MagicConstants.NULL_SUPPORTED;
			}
		}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessFile()
        {
            try
            {
                Init();

                // This overload checks only VidHospFile; VidIppFile is ignored.
                if (!File.Exists(VidHospFile))
                {
                    throw new FileNotFoundException(MagicConstants.NO_INPUT_ENCODED_FILE);
                }

                // Supprimer final-file
                if (File.Exists(AnoHospFile))
                {
                    File.Delete(AnoHospFile);
                }
                
                // Both reader and writer use UTF-8 without a byte order mark, so the output file
                // starts with no BOM.
                Encoding utf8NoBom = new UTF8Encoding(false);
                // Create the decoder and encoder
                using (StreamReader input = new StreamReader(VidHospFile, utf8NoBom))
                {
                    using (StreamWriter output = new StreamWriter(AnoHospFile, false, utf8NoBom))
                    {
                        string s = string.Empty;

                        while ((s = input.ReadLine()) != null)
                        {
                            // check not empty
                            if (s.Trim() != string.Empty)
                            {
                                VidHosp = s;
                                // Uses the Supportedformat property, while the other overload uses
                                // the list it is given.
                                this.Process();
                                output.WriteLine(AnoHosp);
                            }
                        }
                    }
                }

            }
            catch
            {
                throw;
            }
            finally
            {
                // Runs even when the missing-file exception is thrown, so Init and Cleanup stay
                // paired.
                Cleanup();
            }
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ProcessFile(List<string> supportefFormat)
		{
			try
			{
				Init();

				// Throws only when both inputs are missing; either file on its own is enough.
				if (!File.Exists(VidHospFile) && !File.Exists(VidIppFile))
				{
					throw new FileNotFoundException(MagicConstants.NO_INPUT_ENCODED_FILE);
				}

				// Supprimer final-file
				if (File.Exists(AnoHospFile))
				{
					// Both passes below append to this file, so deleting it first keeps old
					// content out. Output holds the VidHospFile results first, then the VidIppFile
					// results.
					File.Delete(AnoHospFile);
				}
                Encoding utf8NoBom = new UTF8Encoding(false);

                if (File.Exists(VidHospFile)) 
				{
					// Create the decoder and encoder
					using (StreamReader input = new StreamReader(VidHospFile, utf8NoBom))
					{
						using (StreamWriter output = new StreamWriter(AnoHospFile, true, utf8NoBom))
						{
							string s = string.Empty;

							while ((s = input.ReadLine()) != null)
							{
								// check not empty
								if (s.Trim() != string.Empty)
								{
									VidHosp = s;
									Process(supportefFormat);
									output.WriteLine(AnoHosp);
								}
							}
						}
					}
				}

				// Second pass, run through the same Process(List) and appended after the first.
				if (File.Exists(VidIppFile)) 
				{
					// Create the decoder and encoder
					using (StreamReader input = new StreamReader(VidIppFile, utf8NoBom))
					{
						using (StreamWriter output = new StreamWriter(AnoHospFile, true, utf8NoBom))
						{
							string s = string.Empty;

							while ((s = input.ReadLine()) != null)
							{
								// check not empty
								if (s.Trim() != string.Empty)
								{
									VidHosp = s;
									Process(supportefFormat);
									output.WriteLine(AnoHosp);
								}
							}
						}
					}
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				Cleanup();
			}
		}
		#endregion
	}
}
