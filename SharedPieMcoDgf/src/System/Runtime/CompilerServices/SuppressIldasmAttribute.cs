/*
 * Declares an empty sealed attribute class in the System.Runtime.CompilerServices namespace.
 */
using System;

namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Has no members or constructor arguments, so applying it only marks the target.
	/// </summary>
	public sealed class SuppressIldasmAttribute : Attribute { }
}
