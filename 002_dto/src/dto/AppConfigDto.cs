/*
 * Holds a flat set of loosely typed configuration slots, nine each of string, long, bool, decimal
 * and DateTime, all nullable. An unset slot reads as null rather than a default. Each name carries
 * only a type letter and a position number.
 */
using System;

namespace dto
{
    public class AppConfigDto
    {
        /// <summary>
        /// String slots V1 to V9.
        /// </summary>
        public string? V1 { get; set; }
        public string? V2 { get; set; }
        public string? V3 { get; set; }
        public string? V4 { get; set; }
        public string? V5 { get; set; }
        public string? V6 { get; set; }
        public string? V7 { get; set; }
        public string? V8 { get; set; }
        public string? V9 { get; set; }
        /// <summary>
        /// Long slots I1 to I9, where null differs from 0.
        /// </summary>
        public long? I1 { get; set; }
        public long? I2 { get; set; }
        public long? I3 { get; set; }
        public long? I4 { get; set; }
        public long? I5 { get; set; }
        public long? I6 { get; set; }
        public long? I7 { get; set; }
        public long? I8 { get; set; }
        public long? I9 { get; set; }
        /// <summary>
        /// Bool slots B1 to B9, each with three states: null, false or true.
        /// </summary>
        public bool? B1 { get; set; }
        public bool? B2 { get; set; }
        public bool? B3 { get; set; }
        public bool? B4 { get; set; }
        public bool? B5 { get; set; }
        public bool? B6 { get; set; }
        public bool? B7 { get; set; }
        public bool? B8 { get; set; }
        public bool? B9 { get; set; }
        /// <summary>
        /// Decimal slots M1 to M9, null when unset.
        /// </summary>
        public decimal? M1 { get; set; }
        public decimal? M2 { get; set; }
        public decimal? M3 { get; set; }
        public decimal? M4 { get; set; }
        public decimal? M5 { get; set; }
        public decimal? M6 { get; set; }
        public decimal? M7 { get; set; }
        public decimal? M8 { get; set; }
        public decimal? M9 { get; set; }
        /// <summary>
        /// DateTime slots D1 to D9, null when unset.
        /// </summary>
        public DateTime? D1 { get; set; }
        public DateTime? D2 { get; set; }
        public DateTime? D3 { get; set; }
        public DateTime? D4 { get; set; }
        public DateTime? D5 { get; set; }
        public DateTime? D6 { get; set; }
        public DateTime? D7 { get; set; }
        public DateTime? D8 { get; set; }
        public DateTime? D9 { get; set; }
    }
}
