/*
 * Lists supported languages, each tagged by its Description attribute with a culture name such as
 * "da-DK".
 */
using System.Runtime.CompilerServices;

namespace LangResources {
    /// <summary>
    /// Members number implicitly from Danish 0 to Spanish 7, so reordering or inserting shifts
    /// stored values.
    /// </summary>
    public enum Language {
        [System.ComponentModel.Description("da-DK")]
        Danish             ,

        [System.ComponentModel.Description("de-DE")]
        German             ,
        
        /// <summary>
        /// Unlike the others, this tag names no region.
        /// </summary>
        [System.ComponentModel.Description("en")]
        English            ,

        [System.ComponentModel.Description("fr-FR")]
        French             ,

        [System.ComponentModel.Description("it-IT")]
        Italian            ,

        [System.ComponentModel.Description("nl-NL")]
        Netherland         ,

        [System.ComponentModel.Description("ru-RU")]
        Russian            ,

        [System.ComponentModel.Description("es-ES")]
        Spanish            
    }
}
