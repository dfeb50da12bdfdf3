// One daily challenge set each; (int) value is the day part of the "Achieve<day>_<index>" keys.
public enum DailyTask { DM001, DM002, DM003, DM004, DM005, DM006, DM007, DM008, DM009, DM010, DM011, DM012, DM013, DM014 }
