namespace BatchConverter
{
    public class MetadataModel : PropertyChangedBaseClass
    {
        /// <summary>
        /// Backing fields, each written only through its property, so the change events always
        /// fire.
        /// </summary>
        string m_title;
        string m_artist;
        string m_engineer;
        string m_source;
        string m_copyright;
        string m_keywords;
        string m_creationDate;
        string m_trackNr;
        string m_genre;
        string m_subject;
        string m_url;
        string m_location;
        string m_comments;

        /// <summary>
        /// Every setter has this shape: it compares with the string != operator, then stores and
        /// raises only on a change, so setting the same text twice raises once.
        /// </summary>
        public string Title
        {
            get { return m_title; }
            set
            {
                if (m_title != value)
                {
                    m_title = value;
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }
        public string Artist
        {
            get { return m_artist; }
            set
            {
                if (m_artist != value)
                {
                    m_artist = value;
                    RaisePropertyChanged(nameof(Artist));
                }
            }
        }
        public string Engineer
        {
            get { return m_engineer; }
            set
            {
                if (m_engineer != value)
                {
                    m_engineer = value;
                    RaisePropertyChanged(nameof(Engineer));
                }
            }
        }
        public string Source
        {
            get { return m_source; }
            set
            {
                if (m_source != value)
                {
                    m_source = value;
                    RaisePropertyChanged(nameof(Source));
                }
            }
        }
        public string Copyright
        {
            get { return m_copyright; }
            set
            {
                if (m_copyright != value)
                {
                    m_copyright = value;
                    RaisePropertyChanged(nameof(Copyright));
                }
            }
        }
        public string Keywords
        {
            get { return m_keywords; }
            set
            {
                if (m_keywords != value)
                {
                    m_keywords = value;
                    RaisePropertyChanged(nameof(Keywords));
                }
            }
        }
        /// <summary>
        /// Kept as free text; whatever date format is entered is stored unchanged.
        /// </summary>
        public string CreationDate
        {
            get { return m_creationDate; }
            set
            {
                if (m_creationDate != value)
                {
                    m_creationDate = value;
                    RaisePropertyChanged(nameof(CreationDate));
                }
            }
        }
        /// <summary>
        /// Also a string, so an empty track number or one with leading zeros is kept exactly as
        /// typed.
        /// </summary>
        public string TrackNr
        {
            get { return m_trackNr; }
            set
            {
                if (m_trackNr != value)
                {
                    m_trackNr = value;
                    RaisePropertyChanged(nameof(TrackNr));
                }
            }
        }
        public string Genre
        {
            get { return m_genre; }
            set
            {
                if (m_genre != value)
                {
                    m_genre = value;
                    RaisePropertyChanged(nameof(Genre));
                }
            }
        }
        public string Subject
        {
            get { return m_subject; }
            set
            {
                if (m_subject != value)
                {
                    m_subject = value;
                    RaisePropertyChanged(nameof(Subject));
                }
            }
        }
        /// <summary>
        /// Stored as given; nothing here checks that the text is well formed.
        /// </summary>
        public string URL
        {
            get { return m_url; }
            set
            {
                if (m_url != value)
                {
                    m_url = value;
                    RaisePropertyChanged(nameof(URL));
                }
            }
        }
        public string Location
        {
            get { return m_location; }
            set
            {
                if (m_location != value)
                {
                    m_location = value;
                    RaisePropertyChanged(nameof(Location));
                }
            }
        }
        public string Comments
        {
            get { return m_comments; }
            set
            {
                if (m_comments != value)
                {
                    m_comments = value;
                    RaisePropertyChanged(nameof(Comments));
                }
            }
        }

        /// <summary>
        /// Through Reset, every field moves from null to an empty string, which counts as a change.
        /// </summary>
        public MetadataModel()
        {
            Reset();
        }

        /// <summary>
        /// On a later call, only fields that are not already empty raise events.
        /// </summary>
        public void Reset()
        {
            Title = "";
            Artist = "";
            Engineer = "";
            Source = "";
            Copyright = "";
            Keywords = "";
            CreationDate = "";
            TrackNr = "";
            Genre = "";
            Subject = "";
            URL = "";
            Location = "";
            Comments = "";
        }
    }
}
