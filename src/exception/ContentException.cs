/*
 * Exception type whose only constructor passes a message to Exception.
 */
using System;

namespace EvroLin.SweetMagic.exception
{
	public class ContentException : Exception
	{
		public ContentException(string message) : base(message) {}
	}

}
