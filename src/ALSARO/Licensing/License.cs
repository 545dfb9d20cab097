using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Web;

namespace ALSARO.Licensing
{
	/// <summary>   
	/// This is the license provider for this control... 
	/// </summary>

	public class LicenseProvider : System.ComponentModel.LicenseProvider
	{
		/// <summary>
		/// At run time the license is granted only when the application state entry holds exactly
		/// this text.
		/// </summary>
		private const string strAppKey = "This edition of ASP.NET Menu is licensed for the XYZ application only.";

		public override System.ComponentModel.License GetLicense(LicenseContext context, System.Type type, object instance, bool allowExceptions) 
		{
			//If we are in design mode then return a license
			if (context.UsageMode == LicenseUsageMode.Designtime) 
			{ 
				// The designer always gets a license, so design-time use is never blocked.
				return new License(this, "The App"); 
			}

			//If we are at run time retriev the key and create a license based on it
			HttpContext ctx = HttpContext.Current;
			// A missing entry yields null, which never equals the key, so no license is returned.
			string strKey= (string)ctx.Application["ASPnetMenuLicenseKey"];

			// if this is the application key, retrun the license...else, don't return a license
			if(strAppKey == strKey)
			{
				return new License(this, "The App"); 
			}
			// Returning null lets LicenseManager reject the control.
			return null;
		}
	}

	public class License : System.ComponentModel.License 
	{ 
		private LicenseProvider owner; 
		private string key; 
      
		//store the owner and lickey 
		public License(LicenseProvider owner, string key) 
		{ 
			this.owner = owner; 
			this.key = key; 
		} 

		//return the key 
		public override string LicenseKey 
		{ 
			get { return key; } 
		} 

		//interface method 
		public override void Dispose() {} 
	} 
}
