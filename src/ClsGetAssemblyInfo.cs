using System.Reflection;

namespace ElvoRix
{
    public class clsGetAssemblyInfo
    {
        public readonly string _asTitle = "";
        public readonly string _asDescription = "";
        public readonly string _asConfiguration = "";
        public readonly string _asCompany = "";
        public readonly string _asProduct = "";
        public readonly string _asCopyright = "";
        public readonly string _asTrademark = "";
        public readonly string _asCulture = "";
        public readonly string _asVersion = "";
        public readonly string _asBuildNr = "";

        public clsGetAssemblyInfo()
        {
            var myAssembly = Assembly.GetExecutingAssembly();
            var myAssemblyName = myAssembly.GetName();

            //Get the Title Property
            var attributes = myAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), true);
            if (attributes.Length > 0)
            {
                var titleAttribute = attributes[0] as AssemblyTitleAttribute;
                _asTitle = titleAttribute.Title.ToString();
            }
            //Get the Description Property
            attributes = myAssembly.GetCustomAttributes(typeof (AssemblyDescriptionAttribute), true);
            if (attributes.Length > 0)
            {
                var descriptionAttribute = attributes[0] as AssemblyDescriptionAttribute;
                _asDescription = descriptionAttribute.Description.ToString();
            }
            //Get the Configuration Property
            attributes = myAssembly.GetCustomAttributes(typeof (AssemblyConfigurationAttribute), true);
            if (attributes.Length > 0)
            {
                var configurationAttribute = attributes[0] as AssemblyConfigurationAttribute;
                _asConfiguration = configurationAttribute.Configuration.ToString();
            }
            //Get the Company Property
            attributes = myAssembly.GetCustomAttributes(typeof (AssemblyCompanyAttribute), true);
            if (attributes.Length > 0)
            {
                var companyAttribute = attributes[0] as AssemblyCompanyAttribute;
                _asCompany = companyAttribute.Company.ToString();
            }
            //Get the Product Property
            attributes = myAssembly.GetCustomAttributes(typeof (AssemblyProductAttribute), true);
            if (attributes.Length > 0)
            {
                var productAttribute = attributes[0] as AssemblyProductAttribute;
                _asProduct = productAttribute.Product.ToString();
            }
            //Get the Copyright Property
            attributes = myAssembly.GetCustomAttributes(typeof (AssemblyCopyrightAttribute), true);
            if (attributes.Length > 0)
            {
                var copyrightAttribut = attributes[0] as AssemblyCopyrightAttribute;
                _asCopyright = copyrightAttribut.Copyright.ToString();
            }
            //Get the Trademark Property
            attributes = myAssembly.GetCustomAttributes(typeof (AssemblyTrademarkAttribute), true);
            if (attributes.Length > 0)
            {
                var trademarkAttribute = attributes[0] as AssemblyTrademarkAttribute;
                _asTrademark = trademarkAttribute.Trademark.ToString();
            }
            //Get the Culture Property
            attributes = myAssembly.GetCustomAttributes(typeof(AssemblyCultureAttribute), true);
            if (attributes.Length > 0)
            {
                var cultureAttribute = attributes[0] as AssemblyCultureAttribute;
                _asCulture = cultureAttribute.Culture.ToString();
            }
            //Get the Version Info
            _asVersion = string.Format("{0}.{1}.{2}", myAssemblyName.Version.Major.ToString(), myAssemblyName.Version.Minor.ToString(), myAssemblyName.Version.Build.ToString());
            //Get the Build-Nr.
            _asBuildNr = myAssemblyName.Version.Revision.ToString();
        }
    }
}
