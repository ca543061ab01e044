namespace ralriro.belterio.utils
{
    /// <summary>
    /// This class holds field names for the dictionaries that
    /// are used to create API requests.
    /// Notably, the ID of a GameObject for query and serialization
    /// is also one of the fields.
    /// </summary>
    public static class Fields
    {
        public const string TYPE = "type";
        public const string DESCRIPTION = "description";
        public const string TITLE = "title";
        public const string NAME = "name";
        /// <summary>
        /// The key is spelled interactibles; changing the spelling changes the field sent in
        /// requests.
        /// </summary>
        public const string INTERACTABLES = "interactibles";
        public const string CONNECTIONS = "connections";
        public const string NODES = "nodes";
        public const string SUBNODES = "subnodes";
        public const string LOCATIONS = "locations";
        public const string NPCS = "npcs";
        public const string ID = "id"; // For ID scriptableobject
        public const string TEXT = "text";
        public const string TARGET = "target";
        public const string TARGETID = "targetID";
        /// <summary>
        /// Choices and answers are numbered pairs: choice1 goes with answer1, and choice2 with
        /// answer2.
        /// </summary>
        public const string CHOICE1 = "choice1";
        public const string ANSWER1 = "answer1";
        public const string CHOICE2 = "choice2";
        public const string ANSWER2 = "answer2";
        public const string ISSUB = "issub";
        /// <summary>
        /// The constant is CUSTOM_EVENT, but the key is just event.
        /// </summary>
        public const string CUSTOM_EVENT = "event";
    }
}
