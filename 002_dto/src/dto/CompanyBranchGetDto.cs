/*
 * Row of a combined listing, with a TYPE marker, an ID, and CODE, NAME_F and PARENT strings.
 */
namespace dto

{
    public class CompanyBranchGetDto
    {
        public string TYPE { get; set; }
        public long ID { get; set; }
        public string CODE { get; set; }
        public string NAME_F { get; set; }
        public string PARENT { get; set; }
    }
}
