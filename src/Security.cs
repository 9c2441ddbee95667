using System;

namespace MsgViewer
{
	public static class Security
	{
		// The config file is the activated edition's record, written by the activation under a cipher
		// and a key that are not part of this code: every line is refused, and the trial edition stays.
		public static string Decrypt (string line, string key)
		{
			throw new NotSupportedException ("The config file is not read by this code.");
		}
	}
}
