/*
 * Lists the named steps a transmission record can be in, and makes Newtonsoft write each one as
 * the lowercase text in its EnumMember attribute rather than as a number.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Druides.Models
{
	public class TransmitSteps
	{
		/// <summary>
		/// With StringEnumConverter on the enum itself, JSON carries "upload_started" rather than
		/// 1, so renaming a member leaves the serialized text unchanged.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public enum StepEnum
		{
			[EnumMember(Value = "init")]
			INIT,
			[EnumMember(Value = "upload_started")]
			UPLOAD_STARTED,
			[EnumMember(Value = "upload_ended")]
			UPLOAD_ENDED,
			[EnumMember(Value = "controls_started")]
			CONTROLS_STARTED,
			[EnumMember(Value = "controls_ended")]
			CONTROLS_ENDED,
			[EnumMember(Value = "controls_faulted")]
			CONTROLS_FAULTED,
			[EnumMember(Value = "transmit_possible")]
			TRANSMIT_POSSIBLE,
			[EnumMember(Value = "transmit_impossible")]
			TRANSMIT_IMPOSSIBLE,
			[EnumMember(Value = "transmit_started")]
			TRANSMIT_STARTED,
			[EnumMember(Value = "transmit_ended")]
			TRANSMIT_ENDED,
			[EnumMember(Value = "transmit_faulted")]
			TRANSMIT_FAULTED,
			/// <summary>
			/// INIT through TRANSMIT_FAULTED take 0 to 10 implicitly, while END and UNDEFINED are
			/// pinned at 777 and 999, so adding members earlier never shifts those two.
			/// </summary>
			[EnumMember(Value = "end")]
			END = 777,
			[EnumMember(Value = "undefined")]
			UNDEFINED = 999
		}
	}
}
