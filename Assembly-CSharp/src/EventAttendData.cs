// The attendance events' cards and rewards, keyed by the AttendId an event's metadata names.
public class EventAttendData : GameData_EX<EventAttendData, EventAttendInfo>
{
}
