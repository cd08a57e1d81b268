/*
 * Declares a P/Invoke binding to a cdecl function in the native library HH_CheckNumber.dll. The
 * binding passes four ANSI string buffers and returns an int.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace CydaTec.Helpers
{
	internal class CheckNumberHelper
	{
		[DllImport("HH_CheckNumber.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		public static extern int genHH_CheckNumber(StringBuilder serialNo, StringBuilder tailchknum, StringBuilder chknum, StringBuilder verifynum);
    }
}
