/*
 * Validation attribute that rejects a long equal to zero, using the field's display name in the
 * message; null, non-zero longs and other types such as int 0 all pass.
 */
using System.ComponentModel.DataAnnotations;

public class NotZero : ValidationAttribute
{
    public NotZero() : base("The {0} field must not be zero.")
    {
    }

    protected override ValidationResult IsValid(object value, ValidationContext validationContext)
    {
        if (value is long data)
        {
            if (data == 0)
            {
                return new ValidationResult(FormatErrorMessage(validationContext.DisplayName));
            }
        }
        return ValidationResult.Success;
    }
}
