/*
 * Holds an int ID, a short category ID and two strings as a plain mutable record; each value is
 * set by the constructor and can be read or replaced through its property.
 */
namespace ZalsaBex.AzureSystem
{
    public class EventInfo
    {
        private int mEventID;
        private short mCategoryID;
        private string mInfo;
        private string mMessage;

        /// <summary>
        /// Assigns through the properties, which keep values unchecked, so null strings and any ID,
        /// including zero or negative, are stored as given.
        /// </summary>
        public EventInfo(int pEventID, short pCategoryID, string pInfo, string pMessage)
        {
            EventID = pEventID;
            CategoryID = pCategoryID;
            Info = pInfo;
            Message = pMessage;
        }

        public int EventID
        {
            get { return mEventID; }
            set { mEventID = value; }
        }

        public short CategoryID
        {
            get { return mCategoryID; }
            set { mCategoryID = value; }
        }

        public string Info
        {
            get { return mInfo; }
            set { mInfo = value; }
        }

        public string Message
        {
            get { return mMessage; }
            set { mMessage = value; }
        }
    }
}
