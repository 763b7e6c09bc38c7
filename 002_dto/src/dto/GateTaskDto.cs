/*
 * Names a task with an optional description and update time.
 */
namespace dto
{
    public class GateTaskDto
    {
        public long GateTaskId { get; set; }
        /// <summary>
        /// The null! initializer only quiets the nullable warning; NameF is still null at run time
        /// until it is set.
        /// </summary>
        public string NameF { get; set; } = null!;
        public string? DescF { get; set; }
        public DateTime? UpdateDate { get; set; }
    }
}
