/*
 * Stand-in for the maker's shared licensing assembly, which is not available here. The provider
 * grants no licence: every request is refused with a LicenseException, whatever the context, key,
 * setting or date.
 */
using System;
using System.ComponentModel;

namespace Infragistics.Win
{
    /// <summary>
    /// A licence provider that always refuses.
    /// </summary>
    public class UltraLicenseProvider : LicenseProvider
    {
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (allowExceptions)
            {
                throw new LicenseException(type, instance, "No licence is granted for " + type.Name + ".");
            }

            return null;
        }
    }

    /// <summary>
    /// Names the licence a licensed component asks for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class UltraLicenseAttribute : Attribute
    {
        public UltraLicenseAttribute(string name)
        {
            this.Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The licence type that licensed components keep.
    /// </summary>
    public abstract class UltraLicense : License
    {
    }

    /// <summary>
    /// A component that keeps the licence it was granted.
    /// </summary>
    public interface IUltraLicensedComponent
    {
        UltraLicense License { get; }
    }
}
