/*
 * Message a view model broadcasts after a setting changes, carrying its own name and whether it
 * currently has no validation errors.
 */
namespace Console_Configuration_Tool.ViewModel.Messages
{
    class PropertyChangedMessage
    {
        //View Model owning the property changed message
        public string ViewModelName { get; set; }

        //True if the owning view model has no property validation errors
        public bool IsValid { get; set; }

        public PropertyChangedMessage(string vmName, bool isValid)
        {
            ViewModelName = vmName;
            IsValid = isValid;
        }
    }
}
