// Stand-in for SRDebugger: the change event of the game's options container (SROptions).
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
