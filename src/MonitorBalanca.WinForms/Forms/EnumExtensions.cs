/*
 * Adds an extension on any enum value that returns the name from its DisplayAttribute, or the
 * member name when none exists.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace MonitorBalanca.WinForms.Forms
{
    public static class EnumExtensions
    {
        public static string GetDisplayName(this Enum enumValue)
        {
            // For example, EstadoBalanca.naoConfigurado gives "Não Configurado", while a member
            // without the attribute falls back to its ToString text.
            return enumValue.GetType()
                .GetMember(enumValue.ToString())
                .FirstOrDefault()?.GetCustomAttribute<DisplayAttribute>()?.GetName()
                ?? enumValue.ToString();
        }
    }
}
