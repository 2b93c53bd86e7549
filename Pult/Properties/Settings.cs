/*
 * Mono writes a user setting that still holds its default as an empty value, so after a restart
 * it would come back empty; Save first assigns each value to itself, which marks it as set.
 */
using System.Configuration;

namespace Pult.Properties
{
    internal sealed partial class Settings
    {
        public override void Save()
        {
            foreach (SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            base.Save();
        }
    }
}
