// Stand-in for the licensing library. The provider grants no licence: it always refuses.
using System;
using System.ComponentModel;

namespace Atalasoft.Licensing
{
	public class AtalaLicenseProvider : LicenseProvider
	{
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (allowExceptions)
				throw new LicenseException(type, instance);
			return null;
		}
	}

	public class AtalaLicenseContext : LicenseContext
	{
	}

	public class AtalaLicense : License
	{
		private string _key;
		private string _errorString;
		private DateTime _expiration;

		public override string LicenseKey { get { return _key; } }
		public string ErrorString { get { return _errorString; } }
		public DateTime Expiration { get { return _expiration; } }

		public object GetFlag(string name)
		{
			return null;
		}

		public override void Dispose()
		{
		}
	}

	public class AtalasoftLicenseException : LicenseException
	{
		public AtalasoftLicenseException(Type type, object instance, string message) : base(type, instance, message)
		{
		}
	}
}
