// State of the loading door, set by LoadingDor: Closing, Closed, Opening, Opened.
public enum DoorState { Opening, Opened, Closing, Closed }
