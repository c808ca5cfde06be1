namespace ParkingMania2.Economy.Existing
{
    /// <summary>
    /// Model of the confirm-apply-save dialog: the meta info of the save the player chose.
    /// </summary>
    public class PlayerMetaInfoEntity : AbstractEntity
    {
        public PlayerMetaInfoEntity(PlayerMetaInfo metaInfo)
        {
            MetaInfo = metaInfo;
        }

        public PlayerMetaInfo MetaInfo { get; set; }
    }
}
