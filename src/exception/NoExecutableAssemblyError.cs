/*
 * Exception type with only a parameterless constructor, carrying no message.
 */
using System;

namespace EvroLin.SweetMagic.exception
{
	public class NoExecutableAssemblyError : Exception
	{
        public NoExecutableAssemblyError() { }
	}

}
