/*
 * Holds a transmission's Uid, ArchTypeId, TimeStamp and CurrentStep; an unset CurrentStep reads as
 * INIT.
 */
using System;

namespace Druides.Models
{
	public class TransmitInfos
	{
		public string Uid;

		public string ArchTypeId;

		public DateTime TimeStamp;

		public TransmitSteps.StepEnum CurrentStep;
	}
}
