/*
 * Fills the shared Holiday collection of DiaryData with a fixed table of public holidays, each
 * built as a RecordHoliday from a holiday name, a date string in year/month/day form and a country
 * string. SetHoliday first calls RemoveWrongPHoliday with one name, country and date, then writes
 * 665 records into consecutive slots 0 to 664 in source order. The rows cover the United Kingdom
 * for 2006 to 2025, Northern Ireland and the Republic of Ireland for 2006 to 2024, and South
 * Africa for 2012 to 2020. Nothing here reads, sorts, merges or deduplicates the rows, so slot
 * order, spelling and date formatting are exactly as written.
 */
using System.Data.OleDb;
using System.Windows.Forms;

namespace VelroZo
{
    public partial class DiaryData
    {
        /// <summary>
        /// Takes no input and returns nothing; its only effects are the call below and the 665
        /// writes to Holiday. By country the table adds 161 United Kingdom, 191 Northern Ireland,
        /// 184 Republic of Ireland and 129 South Africa rows, and 161 + 191 + 184 + 129 = 665. If
        /// Holiday is an array or list with fewer than 665 elements, the first write past its end
        /// throws and the rows after it are never written. A second call restarts at slot 0 and
        /// overwrites slots 0 to 664 with new RecordHoliday objects; any slots past 664 are left as
        /// they were.
        /// </summary>
        private void SetHoliday()
        {
            // Runs before any row below is written. Its argument order is name, country, date,
            // whereas every RecordHoliday below takes name, date, country, so copying a row into
            // this call needs the last two arguments swapped. The date here is zero-padded as
            // 2020/05/04 while the table mixes padded and unpadded forms, so code comparing these
            // as text rather than as parsed dates would treat 2020/05/04 and 2020/5/04 as
            // different. The table's own United Kingdom 2020 May Day Bank Holiday row is dated
            // 2020/5/08.
            RemoveWrongPHoliday("May Day Bank Holiday", "United Kingdom", "2020/05/04");

            int I = -1;
            {
                // First of the 2006 to 2012 rows, which come in blocks of seven, one holiday for
                // one country with one row per year from 2006 to 2012; this Battle of the Boyne
                // block writes slots 0 to 6. In these early blocks day and month are never
                // zero-padded, as 2006/7/12 shows.
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2006/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2007/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2008/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2009/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2010/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2011/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2012/7/12", "Northern Ireland");
                // Boxing Day for the United Kingdom fills slots 7 to 13 with 26 December for each
                // year from 2006 to 2012.
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2006/12/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2007/12/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2008/12/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2009/12/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2010/12/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2011/12/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2012/12/26", "United Kingdom");
                // The same seven Boxing Day dates again with country Northern Ireland, in slots 14
                // to 20. No row carries more than one country, so a holiday kept in several places
                // is several RecordHoliday objects that differ only in the third argument.
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2006/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2007/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2008/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2009/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2010/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2011/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2012/12/26", "Northern Ireland");
                // Christmas Day for the United Kingdom, slots 21 to 27, on 25 December in each of
                // the seven years.
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2006/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2007/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2008/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2009/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2010/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2011/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2012/12/25", "United Kingdom");
                // Christmas Day for Northern Ireland, slots 28 to 34, with the same dates as the
                // United Kingdom block above.
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2006/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2007/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2008/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2009/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2010/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2011/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2012/12/25", "Northern Ireland");
                // Easter Monday moves from year to year, so its dates are listed one by one rather
                // than derived; the United Kingdom block takes slots 35 to 41.
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2006/4/17", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2007/4/9", "United Kingdom");
                // A March date belongs here: Easter Monday 2008 is 24 March. Throughout the table
                // each Easter Monday row sits three days after the Good Friday row of the same
                // year and country where both exist, as 2008/3/21 to 2008/3/24 shows.
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2008/3/24", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2009/4/13", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2010/4/5", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2011/4/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2012/4/9", "United Kingdom");
                // Northern Ireland Easter Monday, slots 42 to 48, with the same seven dates as the
                // United Kingdom rows.
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2006/4/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2007/4/9", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2008/3/24", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2009/4/13", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2010/4/5", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2011/4/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2012/4/9", "Northern Ireland");
                // United Kingdom Good Friday, slots 49 to 55. The Northern Ireland Good Friday
                // rows are not next to these but come after the whole South Africa section, at
                // slots 185 to 191.
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2006/4/14", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2007/4/6", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2008/3/21", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2009/4/10", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2010/4/2", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2011/4/22", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2012/4/6", "United Kingdom");
                // South Africa rows start here at slot 56 and run to slot 184, 129 rows for 2012
                // to 2020, grouped by holiday rather than by year. Where an extra Public Holiday
                // row appears it sits straight after the holiday it follows: 1 January 2012 is a
                // Sunday, and the next row adds Monday 2 January as its own entry.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2012/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2012/1/2", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2013/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2014/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2015/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2016/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2017/1/1", "South Africa");
                // 1 January 2017 is also a Sunday, so a Public Holiday row for Monday 2 January
                // follows it; 2012 and 2017 are the only years in this group with such a row.
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2017/1/2", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2018/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2019/1/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2020/1/1", "South Africa");
                // South Africa Good Friday, one row per year from 2012 to 2020. The 2012/4/6 date
                // also appears for the United Kingdom and Northern Ireland; the three rows stay
                // apart only through their country argument.
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2012/4/6", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2013/3/29", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2014/4/18", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2015/4/3", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2016/3/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2017/4/14", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2018/3/30", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2019/4/19", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2020/4/10", "South Africa");
                // Human Rights Day on 21 March for each year from 2012 to 2020, with no extra
                // Public Holiday row in this group.
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2012/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2013/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2014/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2015/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2016/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2017/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2018/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2019/3/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Human Rights Day", "2020/3/21", "South Africa");
                // Easter Day rows are Sundays and sit two days after the South Africa Good Friday
                // row of the same year, as 2012/4/6 to 2012/4/8 shows for the first pair.
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2012/4/8", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2013/3/31", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2014/4/20", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2015/4/5", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2016/3/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2017/4/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2018/4/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2019/4/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Easter Day", "2020/4/12", "South Africa");
                // Each Family Day is the day after the Easter Day row of the same year above, so
                // 2016/3/27 leads to 2016/3/28; for 2012 it lands on 2012/4/9, the same day as the
                // British Easter Monday rows.
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2012/4/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2013/4/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2014/4/21", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2015/4/6", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2016/3/28", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2017/4/17", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2018/4/2", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2019/4/22", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Family Day", "2020/4/13", "South Africa");
                // These Freedom Day names end with a space and the literal is passed with it, so
                // code matching holiday names by exact text would not equate "Freedom Day " with
                // "Freedom Day".
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2012/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2013/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2014/4/27", "South Africa");
                // 27 April 2014 is a Sunday, so Monday 28 April is added as "Public Holiday " with
                // a trailing space, which differs as text from the "Public Holiday" rows elsewhere
                // in this section.
                ++I; Holiday[I] = new RecordHoliday("Public Holiday ", "2014/4/28", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2015/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2016/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2017/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2018/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2019/4/27", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Freedom Day ", "2020/4/27", "South Africa");
                // Workers' Day on 1 May for each year from 2012 to 2020, with one extra Monday row
                // in 2016.
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2012/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2013/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2014/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2015/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2016/5/1", "South Africa");
                // 1 May 2016 is a Sunday; this Monday row is spelled "Public holiday" with a
                // lower-case h, a third spelling that exact text matching treats as distinct from
                // "Public Holiday" and "Public Holiday ".
                ++I; Holiday[I] = new RecordHoliday("Public holiday", "2016/5/2", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2017/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2018/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2019/5/1", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Workers' Day", "2020/5/1", "South Africa");
                // Youth Day on 16 June; in 2013 and 2019 that date is a Sunday and a Public
                // Holiday row for Monday 17 June follows straight after.
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2012/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2013/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2013/6/17", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2014/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2015/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2016/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2017/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2018/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2019/6/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2019/6/17", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Youth Day", "2020/6/16", "South Africa");
                // National Women's Day on 9 August; in 2015 and 2020 that date is a Sunday and a
                // Monday 10 August Public Holiday row follows.
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2012/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2013/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2014/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2015/8/9", "South Africa");
                // Monday 10 August 2015 row, placed between the 2015 and 2016 Women's Day rows so
                // the group stays in date order.
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2015/8/10", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2016/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2017/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2018/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2019/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("National Women's Day", "2020/8/9", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2020/8/10", "South Africa");
                // Heritage Day on 24 September; only 2017, where that date is a Sunday, gets a
                // Public Holiday row for Monday 25 September.
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2012/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2013/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2014/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2015/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2016/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2017/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2017/9/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2018/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2019/9/24", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Heritage Day", "2020/9/24", "South Africa");
                // Day of Reconciliation on 16 December; in 2012 and 2018 that date is a Sunday,
                // and each of those years is followed by a Public Holiday row for 17 December.
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2012/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2012/12/17", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2013/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2014/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2015/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2016/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2017/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2018/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2018/12/17", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2019/12/16", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Reconciliation", "2020/12/16", "South Africa");
                // Christmas Day for South Africa starts at 2012, in line with the rest of this
                // section, while the British and Irish Christmas rows begin at 2006.
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2012/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2013/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2014/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2015/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2016/12/25", "South Africa");
                // 25 December 2016 is a Sunday. This 2016/12/26 Public Holiday row and the
                // 2016/12/26 Day of Goodwill row further down name the same day and country under
                // two names, so Holiday ends up with two entries for that date.
                ++I; Holiday[I] = new RecordHoliday("Public Holiday", "2016/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2017/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2018/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2019/12/25", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2020/12/25", "South Africa");
                // Day of Goodwill on 26 December, 2012 to 2020, the South African name for the
                // date the British rows call Boxing Day and the Republic of Ireland rows call St.
                // Stephen's Day.
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2012/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2013/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2014/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2015/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2016/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2017/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2018/12/26", "South Africa");
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2019/12/26", "South Africa");
                // Last South Africa row, written to slot 184.
                ++I; Holiday[I] = new RecordHoliday("Day of Goodwill", "2020/12/26", "South Africa");
                // The blocks of seven resume with Northern Ireland Good Friday at slots 185 to
                // 191. Since nothing here sorts, this position after South Africa is exactly where
                // these rows sit in Holiday, away from the United Kingdom Good Friday rows at
                // slots 49 to 55.
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2006/4/14", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2007/4/6", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2008/3/21", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2009/4/10", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2010/4/2", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2011/4/22", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2012/4/6", "Northern Ireland");
                // Late Summer Holiday for the United Kingdom, slots 192 to 198; the 2024 and 2025
                // rows further down call this holiday Summer Bank Holiday instead.
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2006/8/28", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2007/8/27", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2008/8/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2009/8/31", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2010/8/30", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2011/8/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2012/8/27", "United Kingdom");
                // Late Summer Holiday for Northern Ireland, slots 199 to 205, with the same dates
                // as the United Kingdom block above.
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2006/8/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2007/8/27", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2008/8/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2009/8/31", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2010/8/30", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2011/8/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2012/8/27", "Northern Ireland");
                // May Day Bank Holiday for the United Kingdom, 2006 to 2012, slots 206 to 212;
                // these rows share name and country with the call at the top of the method but
                // none is dated 2020.
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2006/5/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2007/5/7", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2008/5/5", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2009/5/4", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2010/5/3", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2011/5/2", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2012/5/7", "United Kingdom");
                // May Day Bank Holiday for Northern Ireland, slots 213 to 219, with the same seven
                // dates.
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2006/5/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2007/5/7", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2008/5/5", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2009/5/4", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2010/5/3", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2011/5/2", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2012/5/7", "Northern Ireland");
                // New Year's Day for the United Kingdom on 1 January from 2006 to 2012, slots 220
                // to 226; later blocks write 2 or 3 January in some years instead.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2006/1/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2007/1/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2008/1/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2009/1/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2010/1/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2011/1/1", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2012/1/1", "United Kingdom");
                // New Year's Day for Northern Ireland, slots 227 to 233.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2006/1/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2007/1/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2008/1/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2009/1/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2010/1/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2011/1/1", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2012/1/1", "Northern Ireland");
                // Spring Bank Holiday for the United Kingdom, slots 234 to 240, each date listed
                // per year.
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2006/5/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2007/5/28", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2008/5/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2009/5/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2010/5/31", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2011/5/30", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2012/5/28", "United Kingdom");
                // Spring Bank Holiday for Northern Ireland, slots 241 to 247, with the same dates
                // as the United Kingdom rows.
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2006/5/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2007/5/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2008/5/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2009/5/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2010/5/31", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2011/5/30", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2012/5/28", "Northern Ireland");
                // St. Patrick's Day for Northern Ireland, slots 248 to 254, on 17 March in each of
                // these seven years; from 2013 some years move it to a Monday. The name uses "St."
                // with a full stop.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2006/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2007/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2008/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2009/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2010/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2011/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2012/3/17", "Northern Ireland");
                // Republic of Ireland rows for 2006 to 2012 start here and take slots 255 to 317:
                // nine holidays of seven years each. This block has no Good Friday rows, unlike
                // the Republic of Ireland years from 2013 to 2023.
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2006/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2007/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2008/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2009/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2010/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2011/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2012/12/25", "Republic of Ireland");
                // Easter Monday for the Republic of Ireland, with the same dates as the British
                // Easter Monday rows.
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2006/4/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2007/4/9", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2008/3/24", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2009/4/13", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2010/4/5", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2011/4/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2012/4/9", "Republic of Ireland");
                // June Holiday, one listed date per year from 2006/6/5 to 2012/6/4; the 2024 row
                // further down uses the name June Bank Holiday.
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2006/6/5", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2007/6/4", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2008/6/2", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2009/6/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2010/6/7", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2011/6/6", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2012/6/4", "Republic of Ireland");
                // New Year's Day for the Republic of Ireland on 1 January from 2006 to 2012.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2006/1/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2007/1/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2008/1/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2009/1/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2010/1/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2011/1/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2012/1/1", "Republic of Ireland");
                // October Holiday, one listed late-October date per year from 2006/10/30 to
                // 2012/10/29.
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2006/10/30", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2007/10/29", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2008/10/27", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2009/10/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2010/10/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2011/10/31", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2012/10/29", "Republic of Ireland");
                // St. Patrick's Day for the Republic of Ireland on 17 March from 2006 to 2012.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2006/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2007/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2008/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2009/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2010/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2011/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2012/3/17", "Republic of Ireland");
                // St. Stephen's Day on 26 December, the Republic of Ireland name for the date the
                // United Kingdom rows call Boxing Day.
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2006/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2007/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2008/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2009/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2010/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2011/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2012/12/26", "Republic of Ireland");
                // The Republic of Ireland rows use the name May Bank Holiday for the same dates
                // the British rows call May Day Bank Holiday, so a match on one name does not find
                // the other.
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2006/5/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2007/5/7", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2008/5/5", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2009/5/4", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2010/5/3", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2011/5/2", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2012/5/7", "Republic of Ireland");
                // August Bank Holiday, slots 311 to 317; the 2012/8/6 row is slot 317, the end of
                // the first 318 rows, all in blocks of seven.
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2006/8/7", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2007/8/6", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2008/8/4", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2009/8/3", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2010/8/2", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2011/8/1", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2012/8/6", "Republic of Ireland");

                // From here rows are grouped by year, one block of United Kingdom holidays per
                // year from 2013 to 2025, slots 318 to 422, eight rows per year and nine in 2016.
                // Zero-padding varies even inside one year, as 2013/1/01 next to 2013/5/6 shows;
                // each literal is passed as written.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2013/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2013/3/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2013/4/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2013/5/6", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2013/5/27", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2013/8/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2013/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2013/12/26", "United Kingdom");
                // The 2014 block runs straight on from 2013 without a blank line; blank lines have
                // no effect on I, which moves only on ++I.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2014/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2014/4/18", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2014/4/21", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2014/5/5", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2014/5/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2014/8/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2014/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2014/12/26", "United Kingdom");

                // 2015 block, slots 334 to 341.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2015/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2015/4/03", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2015/4/06", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2015/5/4", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2015/5/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2015/8/31", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2015/12/25", "United Kingdom");
                // 26 December 2015 is a Saturday, and this Boxing Day row uses Monday 28 December
                // while Christmas Day stays on the 25th.
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2015/12/28", "United Kingdom");

                // 2016 block, nine rows in slots 342 to 350.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2016/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2016/3/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2016/3/28", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2016/5/02", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2016/5/30", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2016/8/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2016/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2016/12/26", "United Kingdom");
                // 25 December 2016 is a Sunday; besides Christmas Day on the 25th and Boxing Day
                // on the 26th, this row adds Tuesday 27 December. The name is spelled HoliDay with
                // a capital D, and the same text is reused for Northern Ireland and the Republic
                // of Ireland.
                ++I; Holiday[I] = new RecordHoliday("Christmas Bank HoliDay", "2016/12/27", "United Kingdom");

                // 2017 block, slots 351 to 358; 1 January 2017 is a Sunday, so New Year's Day is
                // written as 2017/1/02.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2017/1/02", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2017/4/14", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2017/4/17", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2017/5/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2017/5/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2017/8/28", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2017/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2017/12/26", "United Kingdom");

                // 2018 block, slots 359 to 366.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2018/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2018/3/30", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2018/4/02", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2018/5/07", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2018/5/28", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2018/8/27", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2018/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2018/12/26", "United Kingdom");

                // 2019 block, slots 367 to 374.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2019/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2019/4/19", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2019/4/22", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2019/5/06", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2019/5/27", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2019/8/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2019/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2019/12/26", "United Kingdom");


                // 2020 block, slots 375 to 382.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2020/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2020/4/10", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2020/4/13", "United Kingdom");
                // The 2020 May Day Bank Holiday is dated Friday 8 May here, unlike the Monday
                // dates of the other United Kingdom years; the call at the top of the method names
                // this holiday and country with 2020/05/04.
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2020/5/08", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2020/5/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2020/8/31", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2020/12/25", "United Kingdom");
                // 26 December 2020 is a Saturday and this Boxing Day row uses Monday 28 December.
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2020/12/28", "United Kingdom");

                // 2021 block, slots 383 to 390.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2021/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2021/4/02", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2021/4/05", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2021/5/03", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2021/5/31", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2021/8/30", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2021/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2021/12/26", "United Kingdom");

                // 2022 block, slots 391 to 398; 1 January 2022 is a Saturday and New Year's Day is
                // written as Monday 3 January.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2022/1/03", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2022/4/15", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2022/4/18", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2022/5/02", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2022/5/30", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2022/8/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2022/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2022/12/26", "United Kingdom");

                // 2023 block, slots 399 to 406; 1 January 2023 is a Sunday and New Year's Day is
                // written as Monday 2 January.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2023/1/02", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2023/4/07", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2023/4/10", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2023/5/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2023/5/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2023/8/28", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2023/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2023/12/26", "United Kingdom");

                // 2024 block, slots 407 to 414. From here the names Early May Bank Holiday and
                // Summer Bank Holiday replace May Day Bank Holiday and Late Summer Holiday, so
                // code grouping rows by name sees two series for each.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2024/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2024/3/29", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2024/4/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Early May Bank Holiday", "2024/5/06", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2024/5/27", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Summer Bank Holiday", "2024/8/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2024/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2024/12/26", "United Kingdom");

                // 2025 block, slots 415 to 422, the last United Kingdom year and the only year in
                // the table with rows for just one country.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2025/1/01", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2025/4/18", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2025/4/21", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Early May Bank Holiday", "2025/5/05", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2025/5/26", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Summer Bank Holiday", "2025/8/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2025/12/25", "United Kingdom");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2025/12/26", "United Kingdom");
                // Northern Ireland for 2013 to 2024 starts here at slot 423, ten rows per year and
                // eleven in 2016: the eight holidays the United Kingdom blocks list, plus Battle
                // of the Boyne and St. Patrick's Day.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2013/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2013/3/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2013/4/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2013/5/6", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2013/5/27", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2013/8/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2013/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2013/12/26", "Northern Ireland");
                // Battle of the Boyne sits on 12 July in nine of the twelve years of this block;
                // 2014/7/14, 2015/7/13 and 2020/7/13 are the Mondays after a weekend 12 July.
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2013/7/12", "Northern Ireland");
                // 17 March 2013 is a Sunday and this row uses Monday 18 March; 2018 and 2019
                // follow the same pattern with 2018/3/19 and 2019/3/18.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2013/3/18", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2014/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2014/4/18", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2014/4/21", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2014/5/5", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2014/5/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2014/8/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2014/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2014/12/26", "Northern Ireland");
                // Slot 441. 12 July 2014 is a Saturday, and this row uses Monday 14 July.
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2014/7/14", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2014/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2015/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2015/4/03", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2015/4/06", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2015/5/4", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2015/5/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2015/8/31", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2015/12/25", "Northern Ireland");
                // Boxing Day 2015 for Northern Ireland uses Monday 28 December, matching the
                // United Kingdom row for that year.
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2015/12/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2015/7/13", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2015/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2016/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2016/3/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2016/3/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2016/5/02", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2016/5/30", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2016/8/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2016/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2016/12/26", "Northern Ireland");
                // Same Christmas Bank HoliDay text and 2016/12/27 date as the United Kingdom row,
                // with country Northern Ireland; this makes the Northern Ireland 2016 year eleven
                // rows, slots 453 to 463.
                ++I; Holiday[I] = new RecordHoliday("Christmas Bank HoliDay", "2016/12/27", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2016/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2016/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2017/1/02", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2017/4/14", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2017/4/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2017/5/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2017/5/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2017/8/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2017/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2017/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2017/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2017/3/17", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2018/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2018/3/30", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2018/4/02", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2018/5/07", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2018/5/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2018/8/27", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2018/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2018/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2018/7/12", "Northern Ireland");
                // 17 March 2018 is a Saturday, and this row uses Monday 19 March.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2018/3/19", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2019/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2019/4/19", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2019/4/22", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2019/5/06", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2019/5/27", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2019/8/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2019/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2019/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2019/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2019/3/18", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2020/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2020/4/10", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2020/4/13", "Northern Ireland");
                // This Northern Ireland 2020 May Day row is dated 2020/5/04, while the United
                // Kingdom 2020 row is 2020/5/08; the call at the top of the method names
                // 2020/05/04 with country United Kingdom, so this row and that call differ in
                // country and in the padding of the date.
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2020/5/04", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2020/5/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2020/8/31", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2020/12/25", "Northern Ireland");
                // 26 December and 12 July 2020 fall on a Saturday and a Sunday; the Boxing Day row
                // here and the Battle of the Boyne row after it use Monday 28 December and Monday
                // 13 July.
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2020/12/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2020/7/13", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2020/3/17", "Northern Ireland");
                // 2021 block for Northern Ireland, slots 504 to 513.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2021/1/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2021/4/02", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2021/4/05", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2021/5/03", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2021/5/31", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2021/8/30", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2021/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2021/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2021/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2021/3/17", "Northern Ireland");
                // 2022 block for Northern Ireland, slots 514 to 523, with New Year's Day on Monday
                // 3 January like the United Kingdom row.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2022/1/03", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2022/4/15", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2022/4/18", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2022/5/02", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2022/5/30", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2022/8/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2022/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2022/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2022/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2022/3/17", "Northern Ireland");
                // 2023 block for Northern Ireland, slots 524 to 533.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2023/1/02", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2023/4/07", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2023/4/10", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Day Bank Holiday", "2023/5/01", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2023/5/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Late Summer Holiday", "2023/8/28", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2023/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2023/12/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2023/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2023/3/17", "Northern Ireland");
                // Northern Ireland 2024, slots 534 to 543, is listed in date order rather than in
                // the fixed holiday order of the earlier Northern Ireland years.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2024/1/01", "Northern Ireland");
                // Written "St Patrick's Day" without the full stop that every other St. Patrick's
                // Day row has, so it is a different string; its date, Monday 18 March, follows a
                // Sunday 17 March.
                ++I; Holiday[I] = new RecordHoliday("St Patrick's Day", "2024/3/18", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2024/3/29", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2024/4/01", "Northern Ireland");
                // Early May Bank Holiday here and Summer Bank Holiday three rows on take the 2024
                // United Kingdom names for Northern Ireland too.
                ++I; Holiday[I] = new RecordHoliday("Early May Bank Holiday", "2024/5/06", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Spring Bank Holiday", "2024/5/27", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Battle of the Boyne", "2024/7/12", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Summer Bank Holiday", "2024/8/26", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2024/12/25", "Northern Ireland");
                ++I; Holiday[I] = new RecordHoliday("Boxing Day", "2024/12/26", "Northern Ireland");
                // Republic of Ireland for 2013 to 2024 starts at slot 544, each year listed in
                // date order, ten rows per year and eleven for 2016.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2013/1/01", "Republic of Ireland");
                // 17 March 2013 is a Sunday, and the Republic of Ireland row also uses Monday 18
                // March.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2013/3/18", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2013/3/29", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2013/4/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2013/5/6", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2013/6/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2013/8/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2013/10/28", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2013/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2013/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2014/1/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2014/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2014/4/18", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2014/4/21", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2014/5/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2014/6/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2014/8/04", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2014/10/27", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2014/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2014/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2015/1/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2015/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2015/4/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2015/4/06", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2015/5/04", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2015/6/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2015/8/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2015/10/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2015/12/25", "Republic of Ireland");
                // St. Stephen's Day 2015 is Monday 28 December, the same date as the British
                // Boxing Day rows for that year.
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2015/12/28", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2016/1/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2016/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2016/3/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2016/3/28", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2016/5/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2016/6/06", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2016/8/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2016/10/31", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2016/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2016/12/26", "Republic of Ireland");
                // Eleventh Republic of Ireland row for 2016, with the same Christmas Bank HoliDay
                // text and date as the other two countries.
                ++I; Holiday[I] = new RecordHoliday("Christmas Bank HoliDay", "2016/12/27", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2017/1/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2017/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2017/4/14", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2017/4/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2017/5/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2017/6/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2017/8/07", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2017/10/30", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2017/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2017/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2018/1/01", "Republic of Ireland");
                // 17 March 2018 is a Saturday and this row uses Monday 19 March, as in Northern
                // Ireland.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2018/3/19", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2018/3/30", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2018/4/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2018/5/07", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2018/6/04", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2018/8/06", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2018/10/29", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2018/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2018/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2019/1/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2019/3/18", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2019/4/19", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2019/4/22", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2019/5/06", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2019/6/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2019/8/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2019/10/28", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2019/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2019/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2020/1/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2020/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2020/4/10", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2020/4/13", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2020/5/04", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2020/6/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2020/8/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2020/10/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2020/12/25", "Republic of Ireland");
                // 26 December 2020 is a Saturday and St. Stephen's Day is written as Monday 28
                // December.
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2020/12/28", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2021/1/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2021/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2021/4/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2021/4/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2021/5/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2021/6/07", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2021/8/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2021/10/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2021/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2021/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2022/1/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2022/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2022/4/15", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2022/4/18", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2022/5/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2022/6/06", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2022/8/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Holiday", "2022/10/31", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2022/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2022/12/26", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2023/1/02", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2023/3/17", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Good Friday", "2023/4/07", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2023/4/10", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("May Bank Holiday", "2023/5/01", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Holiday", "2023/6/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2023/8/07", "Republic of Ireland");
                // From 2023 the late-October row is named October Bank Holiday instead of October
                // Holiday, so the name changes within one series.
                ++I; Holiday[I] = new RecordHoliday("October Bank Holiday", "2023/10/30", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2023/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2023/12/26", "Republic of Ireland");
                // Republic of Ireland 2024, slots 655 to 664, the last ten rows written.
                ++I; Holiday[I] = new RecordHoliday("New Year's Day", "2024/1/01", "Republic of Ireland");
                // St Brigid’s Day appears only for 2024 and is the only name using a typographic
                // apostrophe (’) rather than the ASCII apostrophe of every other row, so text
                // typed with an ASCII apostrophe will not match it.
                ++I; Holiday[I] = new RecordHoliday("St Brigid’s Day", "2024/2/05", "Republic of Ireland");
                // St. Patrick's Day 2024 is written on Sunday 17 March here, while the Northern
                // Ireland 2024 row uses Monday 18 March; each country's rows are listed
                // separately.
                ++I; Holiday[I] = new RecordHoliday("St. Patrick's Day", "2024/3/17", "Republic of Ireland");
                // The Republic of Ireland 2024 block lists no Good Friday row, so its ten rows are
                // made up with St Brigid’s Day.
                ++I; Holiday[I] = new RecordHoliday("Easter Monday", "2024/4/01", "Republic of Ireland");
                // May Day Holiday and June Bank Holiday on the next line are 2024-only names for
                // the series called May Bank Holiday and June Holiday in earlier years.
                ++I; Holiday[I] = new RecordHoliday("May Day Holiday", "2024/5/06", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("June Bank Holiday", "2024/6/03", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("August Bank Holiday", "2024/8/05", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("October Bank Holiday", "2024/10/28", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("Christmas Day", "2024/12/25", "Republic of Ireland");
                ++I; Holiday[I] = new RecordHoliday("St. Stephen's Day", "2024/12/26", "Republic of Ireland");
            }

        }
    }
}
