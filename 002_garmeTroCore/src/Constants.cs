using System;

namespace garmeTro.Core
{
    public class Constants
    {
        /// <summary>
        /// Day first, then month and a four-digit year, separated by slashes. Parsing must use the
        /// same pattern.
        /// </summary>
        public const string DATEFORMAT = "dd/MM/yyyy";
        /// <summary>
        /// The export format uses colons between day, month and year and adds a 24-hour time.
        /// </summary>
        public const string DATEFORMAT_EXPORT = "dd:MM:yyyy HH:mm";
        public const string SETUPFILENAME = "SopSetup.xml";

        public static readonly Guid DEFAULT_EQUIPMENT_ID = new Guid("CB66DAA4-3AC3-4F3F-AC76-EF33534EAE59");

        public const string DOX42_REPORTFOLDER = "dox42";

        public const string PictureFolder = @"pictures";

        /// <summary>
        /// Joins finding parts into a single string.
        /// </summary>
        public const string FINDING_SEPARATOR = "/";
    }
}
