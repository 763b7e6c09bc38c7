/*
 * Header of one monthly plan version, with its code, name, year and year version, adding user id
 * and date, description and active flag. No field is nullable, and an unset DateAdd holds
 * DateTime.MinValue.
 */
using System;

namespace dto
{
    public class DataMonthPlanHeaderDto
    {
        public long DataMonthPlanHeaderId { get; set; }
        public string Code { get; set; }
        public string NameF { get; set; }
        public int DateYear { get; set; }
        public int DateYearVer { get; set; }
        public DateTime DateAdd { get; set; }
        public long AddUsersId { get; set; }
        public string Descript { get; set; }
        public bool FActive { get; set; }

    }
}
