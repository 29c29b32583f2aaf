namespace Database.Rules.Prerequisites
{
    public interface IPrerequisite
    {
        ValidationResult Validate();
    }
}
