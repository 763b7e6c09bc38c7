/*
 * Describes a projection header with code, name, year and version, archive and active flags, the
 * adding user and a description, and marks code and name as required.
 */
using System.ComponentModel.DataAnnotations;

namespace dto;

public class ProjectionHeaderDto
{
    public long ProjectionHeaderId { get; set; }
    public bool FKsg { get; set; }
    public DateTime? DateKsg { get; set; }
    public bool FArchive { get; set; }
    public bool FActive { get; set; }
    /// <summary>
    /// Required rejects null, empty and whitespace-only strings when the object is validated, and
    /// has no effect until a validator runs.
    /// </summary>
    [Required]
    public string Code { get; set; }
    [Required]
    public string NameF { get; set; }
    public int DateYear { get; set; }
    public int DateYearVer { get; set; }
    public DateTime? DateAdd { get; set; }
    public long AddUsersId { get; set; }
    public string Descript { get; set; }
}
