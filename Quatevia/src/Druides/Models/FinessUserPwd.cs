/*
 * Bundles a Finess, a User and a Password string, all three set at once by the constructor, with
 * accessors that only read and write their backing fields.
 */
using System.Runtime.CompilerServices;

namespace Druides.Models
{
	public class FinessUserPwd
	{
		private string _finess;

		private string _user;

		private string _password;

		public string Finess
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _finess;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_finess = value;
			}
		}

		public string User
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _user;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_user = value;
			}
		}

		public string Password
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _password;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				_password = value;
			}
		}

		/// <summary>
		/// Assigns through the setters, and no argument is checked, so null or empty strings are
		/// kept as given.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public FinessUserPwd(string finess, string user, string pwd)
		{
			Finess = finess;
			User = user;
			Password = pwd;
		}
	}
}
