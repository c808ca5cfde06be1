namespace ParkingMania2.UGUI.Widgets.Garage
{
    /// <summary>
    /// Card requirement of an upgrade: owned against needed, as "3/10".
    /// </summary>
    public class RequiredCardsConditionWidget : RequiredConditionWidget
    {
        public void SetContent(string key, long have, long need, bool satisfied)
        {
            _valueLabel.text = string.Format("{0}/{1}", have, need);
            ApplySettings(key, satisfied);
        }
    }
}
