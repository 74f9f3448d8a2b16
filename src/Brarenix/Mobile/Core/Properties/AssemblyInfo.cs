using System.Reflection;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
#pragma warning disable CS0618 // Type or member is obsolete
namespace Brarenix.Mobile.Core
{
    static class AssemblyInfo
    {
        public const string AssemblyProduct = "Brarenix Mobile Core Library";
        public const string AssemblyCompany = "Brarenix Enterprises Ltd";
        public const string AssemblyCopyright = "Brarenix Security Products, Inc. © 1980-2017";
        public const string AssemblyVersion = "1.0.0.0";
        public const string AssemblyFileVersion = "1.0.0.0";
    }
}
#pragma warning restore CS0618 // Type or member is obsolete
