/*
 * Defines toast severity levels and a toast model for binding. Only IsClosing raises change
 * notification, through MVVM Light's Set, so a later change to Status or Message does not reach a
 * bound view. Every constructor except the copy constructor starts with IsClosing false.
 */
using GalaSoft.MvvmLight;

namespace Console_Configuration_Tool.Models
{
    public enum ToastMessageLevel
    {
        /// <summary>
        /// First member, with value 0, and the level the first two constructors use.
        /// </summary>
        General,
        Success,
        Warning,
        Error
    }
    public class UserToastMessageModel : ObservableObject
    {
        public UserToastMessageModel()
        {
            Status = ToastMessageLevel.General;
            Message = string.Empty;
            IsClosing = false;
        }
        public UserToastMessageModel(string toastMessage)
        {
            Status = ToastMessageLevel.General;
            Message = toastMessage;
            IsClosing = false;
        }

        public UserToastMessageModel(ToastMessageLevel toastStatus, string toastMessage)
        {
            Status = toastStatus;
            Message = toastMessage;
            IsClosing = false;
        }

        /// <summary>
        /// Copies the three values from another toast. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public UserToastMessageModel(UserToastMessageModel toastMessage)
        {
            Status = toastMessage.Status;
            Message = toastMessage.Message;
            IsClosing = toastMessage.IsClosing;
        }

        public ToastMessageLevel Status { get; set; }
        public string Message { get; set; }


        private bool isClosing;
        public bool IsClosing
        {
            get => isClosing;
            // Set raises PropertyChanged only when the new value differs from the stored one.
            set => Set(() => IsClosing, ref isClosing, value);
        }


    }
}
