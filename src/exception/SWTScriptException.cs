/*
 * Exception type whose only constructor passes a message to Exception.
 */
using System;

namespace EvroLin.SweetMagic.exception
{
	public class SWTScriptException : Exception
	{
		public SWTScriptException(string message) : base(message) {}
	}

}
