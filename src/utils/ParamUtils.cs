/*
 * Decides whether a string may be used as a parameter name by applying three rejection tests in
 * order: containing a forbidden character, exactly matching a reserved name, and consisting only
 * of digits.
 */
using System;
using System.Text.RegularExpressions;
using EvroLin.SweetMagic.core.contents;

namespace EvroLin.SweetMagic.utils
{
	/// <summary>
	/// パラメーターのチェック用
	/// </summary>
	public class ParamUtils
	{
		static Regex numReg;
		/// <summary>
		/// パラメータ名を、使用する文字をチェックします
		/// </summary>
		/// <param name="paramName">パラメータ名</param>
		/// <returns>使用して良い場合はtrue</returns>
		public static bool isParamNameCheck(string paramName)
		{
			bool bl = true;

			char c;
			string notIncludeStr = SWTemplateConstants.not_include_paramname_list;
			for(int i = 0 ; i < notIncludeStr.Length ; i++)
			{
				c = notIncludeStr[i];
				if (paramName.IndexOf(c) != -1)
				{
					bl = false;
					break;
				}
			}

			if (bl)
			{
				foreach (string s in SWTemplateConstants.not_paramname_list)
				{
					if (paramName.Equals(s))
					{
						bl = false;
						break;
					}
				}
			}

			if (bl)
			{
				if (numReg == null)
				{
					// Built lazily once and kept in the static field; "123" is rejected, while
					// "a1" passes.
					numReg = new Regex(@"^[0-9]+$");
				}
				if (numReg.IsMatch(paramName))
				{
					bl = false;
				}
			}

			return bl;
		}
	}
}
