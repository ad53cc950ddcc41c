namespace ZusiMeter.ZusiMeterGaugesLib.Components;

public delegate void DoorButtonEventHandler(object sender, DoorButtonEventArgs e);

public delegate void DoorSideSwitchPositionChangedEventHandler(object sender, DoorSideSwitchPositionEventArg e);
