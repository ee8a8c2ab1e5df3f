// Quality of a launch or a gear shift; StatisticsUtils casts 0..3 to it and Race.FillRaceDetails maps BAD..PERFECT to the thrift Quality by Grade-1.
public enum Grade
{
    NA = 0,
    BAD = 1,
    GOOD = 2,
    PERFECT = 3
}
