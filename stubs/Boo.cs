// Stand-in for Boo's runtime and the UnityScript library (not those libraries): only what the
// converted scripts name.
using System;

namespace Boo.Lang.Runtime {
	public static class RuntimeServices {
		public static object Coerce(object value, Type toType) {
			if (value == null || toType.IsInstanceOfType(value)) {
				return value;
			}
			return Convert.ChangeType(value, toType);
		}
	}
}

namespace UnityScript.Lang {
	// The scripts import this namespace and call nothing in it.
	internal static class Namespace {
	}
}
