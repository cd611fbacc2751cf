/*
 * Holds report text, its signature string and a non-nullable creation time.
 */
using System;

namespace Dto
{
    public class ReportDto
    {

        public string Report { get; set; }

        public string Signature { get; set; }

        public DateTimeOffset DateCreated { get; set; }
    }
}
