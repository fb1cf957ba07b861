/*
 * Exception type whose only constructor passes a message to Exception.
 */
using System;

namespace EvroLin.SweetMagic.exception
{
	public class SweetMagicException : Exception
	{
		public SweetMagicException(string message) : base(message) {}
	}

}
