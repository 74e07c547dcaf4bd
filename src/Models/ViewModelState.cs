/*
 * Records, for one named view model, whether it has changed and whether it is valid. A new record
 * starts unchanged and valid.
 */
namespace Console_Configuration_Tool.Models
{
    public class ViewModelState
    {
        public ViewModelState(string vmName)
        {
            ViewModelName = vmName;
            IsChanged = false;
            IsValid = true;
        }
        public string ViewModelName { get; set; }
        public bool IsChanged { get; set; }
        public bool IsValid { get; set; }
    }
}
