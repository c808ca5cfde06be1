namespace ParkingMania2.Economy.Existing
{
    /// <summary>
    /// Model of the compare-save dialog: the local save's meta info against the cloud load result.
    /// </summary>
    public class CompareSaveEntity : AbstractEntity
    {
        public PlayerMetaInfo LocalPlayerMetaInfo { get; set; }

        /// <summary>
        /// Null until the cloud load answers.
        /// </summary>
        public QueryResult<RemotePlayerSave> RemotePlayerInfo { get; set; }
    }
}
