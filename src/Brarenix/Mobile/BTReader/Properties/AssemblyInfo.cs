using System.Reflection;
using System.Runtime.CompilerServices;

// Information about this assembly is defined by the following attributes. 
// Change them to the values specific to your project.

[assembly: AssemblyTitle("Access ID")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Contoso Labs")]
[assembly: AssemblyProduct("Accesspro")]
[assembly: AssemblyCopyright("Accesspro© 2021, Contoso Labs")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Version information for an assembly consists of the following four values:
//
//      Major Version
//      Minor Version 
//      Build Number
//      Revision
//
[assembly: AssemblyVersion("1.0.0.2")]
[assembly: AssemblyFileVersion("1.0.0.2")]

internal class AssemblyInfo
{
    public const string AssemblyTitle = "Access ID";
    public const string AssemblyProduct = "Accesspro";
    public const string AssemblyCompany = "Contoso Labs";
    public const string AssemblyCopyright = "Accesspro© 2021, Contoso Labs";
    public const string AssemblyVersion = "1.0.0.2";
    public const string AssemblyFileVersion = "1.0.0.2";
}
