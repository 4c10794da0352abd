/*
 * Binds a metadata editing panel to the current job's metadata and tracks edits to it. Each change
 * event marks the job's metadata as changed. FinalizeMetadata then hands every text box, its check
 * box and a Metadata field constant to JobManager.FinalizeMetadataHelper, one call per field.
 */
using System;
using System.Windows.Controls;

namespace BatchConverter
{
    /// <summary>
    /// Interaction logic for MetadataSectionControl.xaml
    /// </summary>
    public partial class MetadataSectionControl : UserControl
    {
        public MetadataSectionControl()
        {
            InitializeComponent();
            // CurrentJobModel is read once here, so the panel stays bound to the Metadata object
            // that existed at construction.
            this.DataContext = JobManager.CurrentJobModel.Metadata;
        }

        private void Meta_Changed(object sender, EventArgs e)
        {
            // Only a single flag is set, so it does not record which field changed or whether the
            // value really differs.
            JobManager.CurrentJobModel.SfJob.MetaChange = true;
        }

        public void FinalizeMetadata()
        {
            // The box names do not always match the constant they are paired with: SourceTB goes
            // to fccAlbum, URLTB to fccWebPage and TrackNrTB to fccTrackNo.
            JobManager.FinalizeMetadataHelper(CommentsTB, CommentsCKB, Metadata.fccComments);
            JobManager.FinalizeMetadataHelper(SubjectTB, SubjectCKB, Metadata.fccSubject);
            JobManager.FinalizeMetadataHelper(GenreTB, GenreCKB, Metadata.fccGenre);
            JobManager.FinalizeMetadataHelper(TrackNrTB, TrackNrCKB, Metadata.fccTrackNo);
            JobManager.FinalizeMetadataHelper(CreationDateTB, CreationDateCKB, Metadata.fccCreationDate);
            JobManager.FinalizeMetadataHelper(CopyrightTB, CopyrightCKB, Metadata.fccCopyright);
            JobManager.FinalizeMetadataHelper(SourceTB, SourceCKB, Metadata.fccAlbum);
            JobManager.FinalizeMetadataHelper(EngineerTB, EngineerCKB, Metadata.fccEngineer);
            JobManager.FinalizeMetadataHelper(ArtistTB, ArtistCKB, Metadata.fccArtist);
            JobManager.FinalizeMetadataHelper(TitleTB, TitleCKB, Metadata.fccTitle);
            JobManager.FinalizeMetadataHelper(URLTB, URLCKB, Metadata.fccWebPage);
            JobManager.FinalizeMetadataHelper(LocationTB, LocationCKB, Metadata.fccLocation);
            JobManager.FinalizeMetadataHelper(KeywordsTB, KeywordsCKB, Metadata.fccKeywords);
        }
    }
}
