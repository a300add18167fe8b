/*
 * Holds one flat record of counts, amounts and three date values as public auto-properties, with
 * no constructor, methods or checks, so each value is exactly what a caller last assigned. Apart
 * from the dates and a few single members, the properties come in blocks that share a stem and end
 * in the nine suffixes C, G, R, M, N, P, W, X and Y. Most blocks pair an N-prefixed int? count
 * with an unprefixed double? amount. Only Datad is non-nullable, so every other member starts as
 * null and callers must tell "not set" apart from zero themselves. No member is computed from
 * another, so any Tot member agrees with its parts only if whoever fills the record makes it so.
 */
using System;

namespace LANNETRA.Common.Models
{
    /// <summary>
    /// The class declares no constructor, so the compiler supplies a public parameterless one,
    /// which is what object initializers and reflection-based creation need. It overrides neither
    /// Equals nor GetHashCode, so two instances holding identical values compare unequal with ==
    /// and Equals. Every member is a value type (Nullable&lt;int&gt;, Nullable&lt;double&gt;,
    /// DateTime), so a memberwise copy gives values that later writes to the original cannot
    /// change.
    /// </summary>
    public class LANNETRAModel
    {

        /// <summary>
        /// This is the one member that cannot hold null: a new instance carries DateTime.MinValue
        /// here until it is set, so a check for "missing" compares with default(DateTime) rather
        /// than null. A DateTime also holds a time of day, so two records for the same day are
        /// equal with == only when their times match too; comparing Datad.Date drops the time part.
        /// </summary>
        public DateTime Datad { get; set; }
        /// <summary>
        /// Nullable&lt;int&gt; is the same type as int?. When Manif is null, Manif &gt; 0 and Manif
        /// &lt;= 0 are both false, because lifted comparisons against null yield false, so a branch
        /// on either test skips a null.
        /// </summary>
        public Nullable<int> Manif { get; set; }
        /// <summary>
        /// These are three separate counts and none is derived from the others. Adding them with +
        /// gives null as soon as one operand is null: 10 + null is null. (TotCamDisp_M ?? 0) +
        /// (TotCamDisp_H ?? 0) with 10 and null gives 10.
        /// </summary>
        public Nullable<int> TotCamDisp_H_M { get; set; }
        public Nullable<int> TotCamDisp_M { get; set; }
        public Nullable<int> TotCamDisp_H { get; set; }
        /// <summary>
        /// Datac and Orac are full DateTime? values, so each can carry both a date and a time of
        /// day. Code that wants one part reads .Value.Date or .Value.TimeOfDay, and .Value throws
        /// InvalidOperationException when the property is null.
        /// </summary>
        public Nullable<DateTime> Datac { get; set; }
        /// <summary>
        /// Subtracting two DateTime? values gives a TimeSpan? that is null if either side is null.
        /// With both set, Orac - Datac is negative when Orac is the earlier of the two.
        /// </summary>
        public Nullable<DateTime> Orac { get; set; }
        /// <summary>
        /// This block has eleven counts: two ending in _H_M_O and _H_O, then nine that put the
        /// suffix before _O. Enumerable.Sum over the nine skips nulls and returns 0 when all are
        /// null, unlike chained +, which returns null: for 2, null and 5, Sum gives 7 and + gives
        /// null. Sum on int? also runs checked and throws OverflowException past int.MaxValue.
        /// </summary>
        public Nullable<int> TotCam_H_M_O { get; set; }
        public Nullable<int> TotCam_H_O { get; set; }
        public Nullable<int> TotCamC_O { get; set; }
        public Nullable<int> TotCamG_O { get; set; }
        public Nullable<int> TotCamR_O { get; set; }
        public Nullable<int> TotCamM_O { get; set; }
        public Nullable<int> TotCamN_O { get; set; }
        public Nullable<int> TotCamP_O { get; set; }
        public Nullable<int> TotCamW_O { get; set; }
        public Nullable<int> TotCamX_O { get; set; }
        public Nullable<int> TotCamY_O { get; set; }
        /// <summary>
        /// This block uses the same layout as the one above, but the first two names spell Ncam
        /// with a lower-case c, while the nine suffixed ones use NCam. Reflection's GetProperty
        /// matches case-sensitively by default, so a lookup that builds "NCam_H_M" from a pattern
        /// finds nothing unless BindingFlags.IgnoreCase is passed.
        /// </summary>
        public Nullable<int> Ncam_H_M { get; set; }
        public Nullable<int> Ncam_H { get; set; }
        public Nullable<int> NCamC { get; set; }
        public Nullable<int> NCamG { get; set; }
        public Nullable<int> NCamR { get; set; }
        public Nullable<int> NCamM { get; set; }
        public Nullable<int> NCamN { get; set; }
        public Nullable<int> NCamP { get; set; }
        public Nullable<int> NCamW { get; set; }
        public Nullable<int> NCamX { get; set; }
        public Nullable<int> NCamY { get; set; }
        /// <summary>
        /// These amounts match the NCam counts above by suffix. Dividing an amount by its count
        /// promotes the int? to double?: 250.0 over 5 gives 50.0, over 0 gives PositiveInfinity
        /// without an exception, 0.0 over 0 gives NaN, and a null on either side gives null.
        /// </summary>
        public Nullable<double> CamC { get; set; }
        public Nullable<double> CamG { get; set; }
        public Nullable<double> CamR { get; set; }
        public Nullable<double> CamM { get; set; }
        public Nullable<double> CamN { get; set; }
        public Nullable<double> CamP { get; set; }
        public Nullable<double> CamW { get; set; }
        public Nullable<double> CamX { get; set; }
        public Nullable<double> CamY { get; set; }
        /// <summary>
        /// These are counts for the Oma stem, matched by suffix with the amounts below. Dividing
        /// one int? count by another uses integer division: 3 / 4 gives 0 and 7 / 2 gives 3, and a
        /// divisor of 0 throws DivideByZeroException, so a ratio of counts needs a cast to double
        /// first.
        /// </summary>
        public Nullable<int> NOmaC { get; set; }
        public Nullable<int> NOmaG { get; set; }
        public Nullable<int> NOmaR { get; set; }
        public Nullable<int> NOmaM { get; set; }
        public Nullable<int> NOmaN { get; set; }
        public Nullable<int> NOmaP { get; set; }
        public Nullable<int> NOmaW { get; set; }
        public Nullable<int> NOmaX { get; set; }
        public Nullable<int> NOmaY { get; set; }
        /// <summary>
        /// Amounts are binary doubles, so sums of decimal fractions are not exact: 0.1 + 0.2 gives
        /// 0.30000000000000004, not 0.3. A check that a stored total matches the sum of its parts
        /// therefore compares within a small tolerance rather than with ==.
        /// </summary>
        public Nullable<double> OmaC { get; set; }
        public Nullable<double> OmaG { get; set; }
        public Nullable<double> OmaR { get; set; }
        public Nullable<double> OmaM { get; set; }
        public Nullable<double> OmaN { get; set; }
        public Nullable<double> OmaP { get; set; }
        public Nullable<double> OmaW { get; set; }
        public Nullable<double> OmaX { get; set; }
        public Nullable<double> OmaY { get; set; }
        /// <summary>
        /// No setter here validates its input, so a negative count or one larger than any plausible
        /// figure is stored as given. Range checks, where wanted, belong to the code that fills the
        /// record.
        /// </summary>
        public Nullable<int> NCamExtC { get; set; }
        public Nullable<int> NCamExtG { get; set; }
        public Nullable<int> NCamExtR { get; set; }
        public Nullable<int> NCamExtM { get; set; }
        public Nullable<int> NCamExtN { get; set; }
        public Nullable<int> NCamExtP { get; set; }
        public Nullable<int> NCamExtW { get; set; }
        public Nullable<int> NCamExtX { get; set; }
        public Nullable<int> NCamExtY { get; set; }
        /// <summary>
        /// NaN, once stored, compares unequal even to itself, so CamExtC == CamExtC is false when
        /// it holds NaN. double.IsNaN(CamExtC.Value) is the test that catches it.
        /// </summary>
        public Nullable<double> CamExtC { get; set; }
        public Nullable<double> CamExtG { get; set; }
        public Nullable<double> CamExtR { get; set; }
        public Nullable<double> CamExtM { get; set; }
        public Nullable<double> CamExtN { get; set; }
        public Nullable<double> CamExtP { get; set; }
        public Nullable<double> CamExtW { get; set; }
        public Nullable<double> CamExtX { get; set; }
        public Nullable<double> CamExtY { get; set; }
        /// <summary>
        /// A null int? boxes to a null reference, and a set one boxes to a plain Int32, not to a
        /// Nullable. Code reading these through PropertyInfo.GetValue therefore sees either null or
        /// an int.
        /// </summary>
        public Nullable<int> NScoCamC { get; set; }
        public Nullable<int> NScoCamG { get; set; }
        public Nullable<int> NScoCamR { get; set; }
        public Nullable<int> NScoCamM { get; set; }
        public Nullable<int> NScoCamN { get; set; }
        public Nullable<int> NScoCamP { get; set; }
        public Nullable<int> NScoCamW { get; set; }
        public Nullable<int> NScoCamX { get; set; }
        public Nullable<int> NScoCamY { get; set; }
        /// <summary>
        /// PropertyInfo.PropertyType reports Nullable&lt;double&gt; for these members, and
        /// Nullable.GetUnderlyingType returns double. That underlying type is the one a converter
        /// must target when turning text into a value for the property.
        /// </summary>
        public Nullable<double> ScoCamC { get; set; }
        public Nullable<double> ScoCamG { get; set; }
        public Nullable<double> ScoCamR { get; set; }
        public Nullable<double> ScoCamM { get; set; }
        public Nullable<double> ScoCamN { get; set; }
        public Nullable<double> ScoCamP { get; set; }
        public Nullable<double> ScoCamW { get; set; }
        public Nullable<double> ScoCamX { get; set; }
        public Nullable<double> ScoCamY { get; set; }
        /// <summary>
        /// Stor-prefixed stems follow the same pattern as the unprefixed ones, an N count block
        /// followed by an amount block with the same nine suffixes, so a loop over stems can treat
        /// both kinds alike.
        /// </summary>
        public Nullable<int> NStorCamC { get; set; }
        public Nullable<int> NStorCamG { get; set; }
        public Nullable<int> NStorCamR { get; set; }
        public Nullable<int> NStorCamM { get; set; }
        public Nullable<int> NStorCamN { get; set; }
        public Nullable<int> NStorCamP { get; set; }
        public Nullable<int> NStorCamW { get; set; }
        public Nullable<int> NStorCamX { get; set; }
        public Nullable<int> NStorCamY { get; set; }
        /// <summary>
        /// Casting a double? to int truncates toward zero: (int)StorCamC gives 2 for 2.7 and -2 for
        /// -2.7, and it throws InvalidOperationException when the value is null. Math.Round rounds
        /// half to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public Nullable<double> StorCamC { get; set; }
        public Nullable<double> StorCamG { get; set; }
        public Nullable<double> StorCamR { get; set; }
        public Nullable<double> StorCamM { get; set; }
        public Nullable<double> StorCamN { get; set; }
        public Nullable<double> StorCamP { get; set; }
        public Nullable<double> StorCamW { get; set; }
        public Nullable<double> StorCamX { get; set; }
        public Nullable<double> StorCamY { get; set; }
        /// <summary>
        /// GetValueOrDefault() returns 0 for a null count without throwing, whereas .Value throws
        /// InvalidOperationException. The first is the shorter way to read these when null should
        /// count as zero.
        /// </summary>
        public Nullable<int> NPcolC { get; set; }
        public Nullable<int> NPcolG { get; set; }
        /// <summary>
        /// This name is spelled with a lower-case p, unlike the other eight in its block. Code that
        /// builds names from a pattern, or maps them case-sensitively, must use this exact spelling
        /// for the R suffix, and renaming it changes the public member name.
        /// </summary>
        public Nullable<int> NpcolR { get; set; }
        public Nullable<int> NPcolM { get; set; }
        public Nullable<int> NPcolN { get; set; }
        public Nullable<int> NPcolP { get; set; }
        public Nullable<int> NPcolW { get; set; }
        public Nullable<int> NPcolX { get; set; }
        public Nullable<int> NPcolY { get; set; }
        /// <summary>
        /// A double? keeps three states apart: null, 0.0 and any other value. Output that prints
        /// null and zero the same way loses the difference between an amount that was never set and
        /// a recorded zero.
        /// </summary>
        public Nullable<double> PcolC { get; set; }
        public Nullable<double> PcolG { get; set; }
        public Nullable<double> PcolR { get; set; }
        public Nullable<double> PcolM { get; set; }
        public Nullable<double> PcolN { get; set; }
        public Nullable<double> PcolP { get; set; }
        public Nullable<double> PcolW { get; set; }
        public Nullable<double> PcolX { get; set; }
        public Nullable<double> PcolY { get; set; }
        /// <summary>
        /// Assigning an int to an int? converts implicitly, but reading one back into an int needs
        /// an explicit cast or a default. int n = NPcolExtC ?? 0 gives 0 for null.
        /// </summary>
        public Nullable<int> NPcolExtC { get; set; }
        public Nullable<int> NPcolExtG { get; set; }
        /// <summary>
        /// This name is also spelled with a lower-case p, matching NpcolR rather than its own
        /// siblings.
        /// </summary>
        public Nullable<int> NpcolExtR { get; set; }
        public Nullable<int> NPcolExtM { get; set; }
        public Nullable<int> NPcolExtN { get; set; }
        public Nullable<int> NPcolExtP { get; set; }
        public Nullable<int> NPcolExtW { get; set; }
        public Nullable<int> NPcolExtX { get; set; }
        public Nullable<int> NPcolExtY { get; set; }
        /// <summary>
        /// Multiplication also lifts, so PcolExtC * 2 is null when PcolExtC is null. A scaled or
        /// converted amount stays null rather than turning into 0.
        /// </summary>
        public Nullable<double> PcolExtC { get; set; }
        public Nullable<double> PcolExtG { get; set; }
        public Nullable<double> PcolExtR { get; set; }
        public Nullable<double> PcolExtM { get; set; }
        public Nullable<double> PcolExtN { get; set; }
        public Nullable<double> PcolExtP { get; set; }
        public Nullable<double> PcolExtW { get; set; }
        public Nullable<double> PcolExtX { get; set; }
        public Nullable<double> PcolExtY { get; set; }
        /// <summary>
        /// Plain int addition runs unchecked by default and wraps: 2,147,483,647 + 1 gives
        /// -2,147,483,648. Adding many large counts is safer in a long accumulator or inside a
        /// checked block.
        /// </summary>
        public Nullable<int> NStorPcolC { get; set; }
        public Nullable<int> NStorPcolG { get; set; }
        public Nullable<int> NStorPcolR { get; set; }
        public Nullable<int> NStorPcolM { get; set; }
        public Nullable<int> NStorPcolN { get; set; }
        public Nullable<int> NStorPcolP { get; set; }
        public Nullable<int> NStorPcolW { get; set; }
        public Nullable<int> NStorPcolX { get; set; }
        public Nullable<int> NStorPcolY { get; set; }
        /// <summary>
        /// A double can hold PositiveInfinity or NaN. If such a value is stored here, for example
        /// from a division by a zero count, every later sum that includes it becomes Infinity or
        /// NaN as well.
        /// </summary>
        public Nullable<double> StorPcolC { get; set; }
        public Nullable<double> StorPcolG { get; set; }
        public Nullable<double> StorPcolR { get; set; }
        public Nullable<double> StorPcolM { get; set; }
        public Nullable<double> StorPcolN { get; set; }
        public Nullable<double> StorPcolP { get; set; }
        public Nullable<double> StorPcolW { get; set; }
        public Nullable<double> StorPcolX { get; set; }
        public Nullable<double> StorPcolY { get; set; }
        /// <summary>
        /// HasValue is false exactly when the property is null, so if (NPraC.HasValue) and if
        /// (NPraC != null) take the same branch.
        /// </summary>
        public Nullable<int> NPraC { get; set; }
        public Nullable<int> NPraG { get; set; }
        /// <summary>
        /// This name is spelled with a lower-case p. NpraExtR below is spelled the same way, while
        /// NStorPraR keeps the upper-case form.
        /// </summary>
        public Nullable<int> NpraR { get; set; }
        public Nullable<int> NPraM { get; set; }
        public Nullable<int> NPraN { get; set; }
        public Nullable<int> NPraP { get; set; }
        public Nullable<int> NPraW { get; set; }
        public Nullable<int> NPraX { get; set; }
        public Nullable<int> NPraY { get; set; }
        /// <summary>
        /// ToString() on these amounts uses the current culture, so 1234.5 prints with a comma as
        /// the decimal separator under some cultures. ToString(CultureInfo.InvariantCulture) always
        /// uses a dot.
        /// </summary>
        public Nullable<double> PraC { get; set; }
        public Nullable<double> PraG { get; set; }
        public Nullable<double> PraR { get; set; }
        public Nullable<double> PraM { get; set; }
        public Nullable<double> PraN { get; set; }
        public Nullable<double> PraP { get; set; }
        public Nullable<double> PraW { get; set; }
        public Nullable<double> PraX { get; set; }
        public Nullable<double> PraY { get; set; }
        /// <summary>
        /// == between two int? values is true when both are null. On an untouched instance,
        /// NPraExtC == NPraExtG is true even though neither holds a count.
        /// </summary>
        public Nullable<int> NPraExtC { get; set; }
        public Nullable<int> NPraExtG { get; set; }
        /// <summary>
        /// The lower-case p here matches NpraR.
        /// </summary>
        public Nullable<int> NpraExtR { get; set; }
        public Nullable<int> NPraExtM { get; set; }
        public Nullable<int> NPraExtN { get; set; }
        public Nullable<int> NPraExtP { get; set; }
        public Nullable<int> NPraExtW { get; set; }
        public Nullable<int> NPraExtX { get; set; }
        public Nullable<int> NPraExtY { get; set; }
        /// <summary>
        /// Lifted &lt; and &gt; return false whenever either side is null, so picking the largest
        /// amount with them skips nulls silently. Comparer&lt;double?&gt;.Default instead orders
        /// null before every value, including negative ones.
        /// </summary>
        public Nullable<double> PraExtC { get; set; }
        public Nullable<double> PraExtG { get; set; }
        public Nullable<double> PraExtR { get; set; }
        public Nullable<double> PraExtM { get; set; }
        public Nullable<double> PraExtN { get; set; }
        public Nullable<double> PraExtP { get; set; }
        public Nullable<double> PraExtW { get; set; }
        public Nullable<double> PraExtX { get; set; }
        public Nullable<double> PraExtY { get; set; }
        /// <summary>
        /// The class has no member holding a total of the nine StorPra counts. Such a total is
        /// built where it is needed, for example by summing the nine properties.
        /// </summary>
        public Nullable<int> NStorPraC { get; set; }
        public Nullable<int> NStorPraG { get; set; }
        public Nullable<int> NStorPraR { get; set; }
        public Nullable<int> NStorPraM { get; set; }
        public Nullable<int> NStorPraN { get; set; }
        public Nullable<int> NStorPraP { get; set; }
        public Nullable<int> NStorPraW { get; set; }
        public Nullable<int> NStorPraX { get; set; }
        public Nullable<int> NStorPraY { get; set; }
        /// <summary>
        /// TotFattStorPra_H_M and TotFattStorPra_H further down are independent members. Changing
        /// any of these nine amounts leaves them as they were.
        /// </summary>
        public Nullable<double> StorPraC { get; set; }
        public Nullable<double> StorPraG { get; set; }
        public Nullable<double> StorPraR { get; set; }
        public Nullable<double> StorPraM { get; set; }
        public Nullable<double> StorPraN { get; set; }
        public Nullable<double> StorPraP { get; set; }
        public Nullable<double> StorPraW { get; set; }
        public Nullable<double> StorPraX { get; set; }
        public Nullable<double> StorPraY { get; set; }
        /// <summary>
        /// An object initializer sets only the members it names: new LANNETRAModel { NCenC = 4 }
        /// leaves NCenG through NCenY null, not 0.
        /// </summary>
        public Nullable<int> NCenC { get; set; }
        public Nullable<int> NCenG { get; set; }
        public Nullable<int> NCenR { get; set; }
        public Nullable<int> NCenM { get; set; }
        public Nullable<int> NCenN { get; set; }
        public Nullable<int> NCenP { get; set; }
        public Nullable<int> NCenW { get; set; }
        public Nullable<int> NCenX { get; set; }
        public Nullable<int> NCenY { get; set; }
        /// <summary>
        /// Enumerable.Sum over double? values skips nulls and returns 0 when all are null. Unlike
        /// the int version it does not throw on overflow; past double.MaxValue the result becomes
        /// PositiveInfinity.
        /// </summary>
        public Nullable<double> CenC { get; set; }
        public Nullable<double> CenG { get; set; }
        public Nullable<double> CenR { get; set; }
        public Nullable<double> CenM { get; set; }
        public Nullable<double> CenN { get; set; }
        public Nullable<double> CenP { get; set; }
        public Nullable<double> CenW { get; set; }
        public Nullable<double> CenX { get; set; }
        public Nullable<double> CenY { get; set; }
        /// <summary>
        /// Each count and its matching amount are separate auto-properties with their own backing
        /// fields. Setting NCenExtC does not touch CenExtC, so a record can hold a count of 0
        /// beside a non-zero amount.
        /// </summary>
        public Nullable<int> NCenExtC { get; set; }
        public Nullable<int> NCenExtG { get; set; }
        public Nullable<int> NCenExtR { get; set; }
        public Nullable<int> NCenExtM { get; set; }
        public Nullable<int> NCenExtN { get; set; }
        public Nullable<int> NCenExtP { get; set; }
        public Nullable<int> NCenExtW { get; set; }
        public Nullable<int> NCenExtX { get; set; }
        public Nullable<int> NCenExtY { get; set; }
        /// <summary>
        /// default(double?) is null, not 0.0. Generic code that starts an accumulator at default(T)
        /// for this type starts from null, and + then keeps it null.
        /// </summary>
        public Nullable<double> CenExtC { get; set; }
        public Nullable<double> CenExtG { get; set; }
        public Nullable<double> CenExtR { get; set; }
        public Nullable<double> CenExtM { get; set; }
        public Nullable<double> CenExtN { get; set; }
        public Nullable<double> CenExtP { get; set; }
        public Nullable<double> CenExtW { get; set; }
        public Nullable<double> CenExtX { get; set; }
        public Nullable<double> CenExtY { get; set; }
        /// <summary>
        /// ++ on a null int? leaves it null: NStorCenC++ changes nothing until the property has
        /// been given a value such as 0. The increment also reads, adds and writes in separate
        /// steps.
        /// </summary>
        public Nullable<int> NStorCenC { get; set; }
        public Nullable<int> NStorCenG { get; set; }
        public Nullable<int> NStorCenR { get; set; }
        public Nullable<int> NStorCenM { get; set; }
        public Nullable<int> NStorCenN { get; set; }
        public Nullable<int> NStorCenP { get; set; }
        public Nullable<int> NStorCenW { get; set; }
        public Nullable<int> NStorCenX { get; set; }
        public Nullable<int> NStorCenY { get; set; }
        /// <summary>
        /// The setters are plain field writes with no locking. Two threads updating the same
        /// instance, for example both adding to StorCenC, can lose one of the updates.
        /// </summary>
        public Nullable<double> StorCenC { get; set; }
        public Nullable<double> StorCenG { get; set; }
        public Nullable<double> StorCenR { get; set; }
        public Nullable<double> StorCenM { get; set; }
        public Nullable<double> StorCenN { get; set; }
        public Nullable<double> StorCenP { get; set; }
        public Nullable<double> StorCenW { get; set; }
        public Nullable<double> StorCenX { get; set; }
        public Nullable<double> StorCenY { get; set; }
        /// <summary>
        /// The source lists the suffixes in the order C, G, R, M, N, P, W, X, Y, which is not
        /// alphabetical. Type.GetProperties does not guarantee declaration order, so code that
        /// needs this order lists the suffixes itself.
        /// </summary>
        public Nullable<int> NBarC { get; set; }
        public Nullable<int> NBarG { get; set; }
        public Nullable<int> NBarR { get; set; }
        public Nullable<int> NBarM { get; set; }
        public Nullable<int> NBarN { get; set; }
        public Nullable<int> NBarP { get; set; }
        public Nullable<int> NBarW { get; set; }
        public Nullable<int> NBarX { get; set; }
        public Nullable<int> NBarY { get; set; }
        /// <summary>
        /// TotFattBar further down is a single double? with no suffix. It is not computed from BarC
        /// to BarY.
        /// </summary>
        public Nullable<double> BarC { get; set; }
        public Nullable<double> BarG { get; set; }
        public Nullable<double> BarR { get; set; }
        public Nullable<double> BarM { get; set; }
        public Nullable<double> BarN { get; set; }
        public Nullable<double> BarP { get; set; }
        public Nullable<double> BarW { get; set; }
        public Nullable<double> BarX { get; set; }
        public Nullable<double> BarY { get; set; }
        /// <summary>
        /// Computing one suffix's share of a block with int? values truncates: 3 * 100 / 8 gives
        /// 37, while 3 * 100.0 / 8 gives 37.5. A total of 0 in the integer form throws
        /// DivideByZeroException.
        /// </summary>
        public Nullable<int> NRoomsC { get; set; }
        public Nullable<int> NRoomsG { get; set; }
        public Nullable<int> NRoomsR { get; set; }
        public Nullable<int> NRoomsM { get; set; }
        public Nullable<int> NRoomsN { get; set; }
        public Nullable<int> NRoomsP { get; set; }
        public Nullable<int> NRoomsW { get; set; }
        public Nullable<int> NRoomsX { get; set; }
        public Nullable<int> NRoomsY { get; set; }
        /// <summary>
        /// Converting an amount to decimal with an explicit cast throws OverflowException for NaN
        /// or either infinity. Those values must be checked for before the conversion.
        /// </summary>
        public Nullable<double> RoomsC { get; set; }
        public Nullable<double> RoomsG { get; set; }
        public Nullable<double> RoomsR { get; set; }
        public Nullable<double> RoomsM { get; set; }
        public Nullable<double> RoomsN { get; set; }
        public Nullable<double> RoomsP { get; set; }
        public Nullable<double> RoomsW { get; set; }
        public Nullable<double> RoomsX { get; set; }
        public Nullable<double> RoomsY { get; set; }
        /// <summary>
        /// Enumerable.Average over int? values skips nulls: for 2, null and 4 it gives 3, not 2. It
        /// returns null when every value is null.
        /// </summary>
        public Nullable<int> NFribC { get; set; }
        public Nullable<int> NFribG { get; set; }
        public Nullable<int> NFribR { get; set; }
        public Nullable<int> NFribM { get; set; }
        public Nullable<int> NFribN { get; set; }
        public Nullable<int> NFribP { get; set; }
        public Nullable<int> NFribW { get; set; }
        public Nullable<int> NFribX { get; set; }
        public Nullable<int> NFribY { get; set; }
        /// <summary>
        /// Enumerable.Max over double? values ignores nulls and returns null only when all of them
        /// are null.
        /// </summary>
        public Nullable<double> FribC { get; set; }
        public Nullable<double> FribG { get; set; }
        public Nullable<double> FribR { get; set; }
        public Nullable<double> FribM { get; set; }
        public Nullable<double> FribN { get; set; }
        public Nullable<double> FribP { get; set; }
        public Nullable<double> FribW { get; set; }
        public Nullable<double> FribX { get; set; }
        public Nullable<double> FribY { get; set; }
        /// <summary>
        /// The pattern if (NFrisC is int n) binds n only when the count is set. It reads the value
        /// and tests for null in a single step.
        /// </summary>
        public Nullable<int> NFrisC { get; set; }
        public Nullable<int> NFrisG { get; set; }
        public Nullable<int> NFrisR { get; set; }
        public Nullable<int> NFrisM { get; set; }
        public Nullable<int> NFrisN { get; set; }
        public Nullable<int> NFrisP { get; set; }
        public Nullable<int> NFrisW { get; set; }
        public Nullable<int> NFrisX { get; set; }
        public Nullable<int> NFrisY { get; set; }
        public Nullable<double> FrisC { get; set; }
        public Nullable<double> FrisG { get; set; }
        public Nullable<double> FrisR { get; set; }
        public Nullable<double> FrisM { get; set; }
        public Nullable<double> FrisN { get; set; }
        public Nullable<double> FrisP { get; set; }
        public Nullable<double> FrisW { get; set; }
        public Nullable<double> FrisX { get; set; }
        public Nullable<double> FrisY { get; set; }
        /// <summary>
        /// In the StorBar stem, the count block comes first and the amount block follows, as in the
        /// other stems. Both blocks list the suffixes in the same order.
        /// </summary>
        public Nullable<int> NStorBarC { get; set; }
        public Nullable<int> NStorBarG { get; set; }
        public Nullable<int> NStorBarR { get; set; }
        public Nullable<int> NStorBarM { get; set; }
        public Nullable<int> NStorBarN { get; set; }
        public Nullable<int> NStorBarP { get; set; }
        public Nullable<int> NStorBarW { get; set; }
        public Nullable<int> NStorBarX { get; set; }
        public Nullable<int> NStorBarY { get; set; }
        public Nullable<double> StorBarC { get; set; }
        public Nullable<double> StorBarG { get; set; }
        public Nullable<double> StorBarR { get; set; }
        public Nullable<double> StorBarM { get; set; }
        public Nullable<double> StorBarN { get; set; }
        public Nullable<double> StorBarP { get; set; }
        public Nullable<double> StorBarW { get; set; }
        public Nullable<double> StorBarX { get; set; }
        public Nullable<double> StorBarY { get; set; }
        /// <summary>
        /// The null and zero distinction holds in every count block: a Lav count left at null and
        /// one explicitly set to 0 look the same only after ?? 0 or GetValueOrDefault().
        /// </summary>
        public Nullable<int> NLavC { get; set; }
        public Nullable<int> NLavG { get; set; }
        public Nullable<int> NLavR { get; set; }
        public Nullable<int> NLavM { get; set; }
        public Nullable<int> NLavN { get; set; }
        public Nullable<int> NLavP { get; set; }
        public Nullable<int> NLavW { get; set; }
        public Nullable<int> NLavX { get; set; }
        public Nullable<int> NLavY { get; set; }
        /// <summary>
        /// TotFattLav further down is its own member. It is not derived from these amounts.
        /// </summary>
        public Nullable<double> LavC { get; set; }
        public Nullable<double> LavG { get; set; }
        public Nullable<double> LavR { get; set; }
        public Nullable<double> LavM { get; set; }
        public Nullable<double> LavN { get; set; }
        public Nullable<double> LavP { get; set; }
        public Nullable<double> LavW { get; set; }
        public Nullable<double> LavX { get; set; }
        public Nullable<double> LavY { get; set; }
        public Nullable<int> NStorLavC { get; set; }
        public Nullable<int> NStorLavG { get; set; }
        public Nullable<int> NStorLavR { get; set; }
        public Nullable<int> NStorLavM { get; set; }
        public Nullable<int> NStorLavN { get; set; }
        public Nullable<int> NStorLavP { get; set; }
        public Nullable<int> NStorLavW { get; set; }
        public Nullable<int> NStorLavX { get; set; }
        public Nullable<int> NStorLavY { get; set; }
        /// <summary>
        /// Amounts matching NStorLav by suffix; as elsewhere, no setter rounds, so the stored value
        /// keeps every binary digit the caller assigned.
        /// </summary>
        public Nullable<double> StorLavC { get; set; }
        public Nullable<double> StorLavG { get; set; }
        public Nullable<double> StorLavR { get; set; }
        public Nullable<double> StorLavM { get; set; }
        public Nullable<double> StorLavN { get; set; }
        public Nullable<double> StorLavP { get; set; }
        public Nullable<double> StorLavW { get; set; }
        public Nullable<double> StorLavX { get; set; }
        public Nullable<double> StorLavY { get; set; }
        public Nullable<int> NParkC { get; set; }
        public Nullable<int> NParkG { get; set; }
        public Nullable<int> NParkR { get; set; }
        public Nullable<int> NParkM { get; set; }
        public Nullable<int> NParkN { get; set; }
        public Nullable<int> NParkP { get; set; }
        public Nullable<int> NParkW { get; set; }
        /// <summary>
        /// This name spells Npark with a lower-case p, unlike the other eight NPark counts. A
        /// lookup by pattern must use this exact spelling for the X suffix.
        /// </summary>
        public Nullable<int> NparkX { get; set; }
        public Nullable<int> NParkY { get; set; }
        /// <summary>
        /// Doubles store integers exactly only up to 9,007,199,254,740,992. Amounts beyond that
        /// lose their lowest digits, while any realistic count is stored exactly.
        /// </summary>
        public Nullable<double> ParkC { get; set; }
        public Nullable<double> ParkG { get; set; }
        public Nullable<double> ParkR { get; set; }
        public Nullable<double> ParkM { get; set; }
        public Nullable<double> ParkN { get; set; }
        public Nullable<double> ParkP { get; set; }
        public Nullable<double> ParkW { get; set; }
        public Nullable<double> ParkX { get; set; }
        public Nullable<double> ParkY { get; set; }
        /// <summary>
        /// Bus counts use the usual nine suffixes. A block total is computed from them wherever it
        /// is needed, since no member holds it.
        /// </summary>
        public Nullable<int> NBusC { get; set; }
        public Nullable<int> NBusG { get; set; }
        public Nullable<int> NBusR { get; set; }
        public Nullable<int> NBusM { get; set; }
        public Nullable<int> NBusN { get; set; }
        public Nullable<int> NBusP { get; set; }
        public Nullable<int> NBusW { get; set; }
        public Nullable<int> NBusX { get; set; }
        public Nullable<int> NBusY { get; set; }
        public Nullable<double> BusC { get; set; }
        public Nullable<double> BusG { get; set; }
        public Nullable<double> BusR { get; set; }
        public Nullable<double> BusM { get; set; }
        public Nullable<double> BusN { get; set; }
        public Nullable<double> BusP { get; set; }
        public Nullable<double> BusW { get; set; }
        public Nullable<double> BusX { get; set; }
        public Nullable<double> BusY { get; set; }
        /// <summary>
        /// The StorTrasp counts keep the stem-and-suffix naming with no spelling exceptions.
        /// Name-building code therefore finds all nine here.
        /// </summary>
        public Nullable<int> NStorTraspC { get; set; }
        public Nullable<int> NStorTraspG { get; set; }
        public Nullable<int> NStorTraspR { get; set; }
        public Nullable<int> NStorTraspM { get; set; }
        public Nullable<int> NStorTraspN { get; set; }
        public Nullable<int> NStorTraspP { get; set; }
        public Nullable<int> NStorTraspW { get; set; }
        public Nullable<int> NStorTraspX { get; set; }
        public Nullable<int> NStorTraspY { get; set; }
        public Nullable<double> StorTraspC { get; set; }
        public Nullable<double> StorTraspG { get; set; }
        public Nullable<double> StorTraspR { get; set; }
        public Nullable<double> StorTraspM { get; set; }
        public Nullable<double> StorTraspN { get; set; }
        public Nullable<double> StorTraspP { get; set; }
        public Nullable<double> StorTraspW { get; set; }
        public Nullable<double> StorTraspX { get; set; }
        public Nullable<double> StorTraspY { get; set; }
        /// <summary>
        /// Sal counts use the usual nine suffixes. A loop that builds "NSal" + suffix for each of
        /// the nine finds every member of this block.
        /// </summary>
        public Nullable<int> NSalC { get; set; }
        public Nullable<int> NSalG { get; set; }
        public Nullable<int> NSalR { get; set; }
        public Nullable<int> NSalM { get; set; }
        public Nullable<int> NSalN { get; set; }
        public Nullable<int> NSalP { get; set; }
        public Nullable<int> NSalW { get; set; }
        public Nullable<int> NSalX { get; set; }
        public Nullable<int> NSalY { get; set; }
        public Nullable<double> SalC { get; set; }
        public Nullable<double> SalG { get; set; }
        public Nullable<double> SalR { get; set; }
        public Nullable<double> SalM { get; set; }
        public Nullable<double> SalN { get; set; }
        public Nullable<double> SalP { get; set; }
        public Nullable<double> SalW { get; set; }
        public Nullable<double> SalX { get; set; }
        public Nullable<double> SalY { get; set; }
        /// <summary>
        /// Cof counts are independent of the Cof amounts that follow, like every other count block.
        /// </summary>
        public Nullable<int> NCofC { get; set; }
        public Nullable<int> NCofG { get; set; }
        public Nullable<int> NCofR { get; set; }
        public Nullable<int> NCofM { get; set; }
        public Nullable<int> NCofN { get; set; }
        public Nullable<int> NCofP { get; set; }
        public Nullable<int> NCofW { get; set; }
        public Nullable<int> NCofX { get; set; }
        public Nullable<int> NCofY { get; set; }
        public Nullable<double> CofC { get; set; }
        public Nullable<double> CofG { get; set; }
        public Nullable<double> CofR { get; set; }
        public Nullable<double> CofM { get; set; }
        public Nullable<double> CofN { get; set; }
        public Nullable<double> CofP { get; set; }
        public Nullable<double> CofW { get; set; }
        public Nullable<double> CofX { get; set; }
        public Nullable<double> CofY { get; set; }
        /// <summary>
        /// Bsl counts use the usual nine suffixes. As elsewhere, nothing stops a caller from
        /// storing a negative value here.
        /// </summary>
        public Nullable<int> NBslC { get; set; }
        public Nullable<int> NBslG { get; set; }
        public Nullable<int> NBslR { get; set; }
        public Nullable<int> NBslM { get; set; }
        public Nullable<int> NBslN { get; set; }
        public Nullable<int> NBslP { get; set; }
        public Nullable<int> NBslW { get; set; }
        public Nullable<int> NBslX { get; set; }
        public Nullable<int> NBslY { get; set; }
        public Nullable<double> BslC { get; set; }
        public Nullable<double> BslG { get; set; }
        public Nullable<double> BslR { get; set; }
        public Nullable<double> BslM { get; set; }
        public Nullable<double> BslN { get; set; }
        public Nullable<double> BslP { get; set; }
        public Nullable<double> BslW { get; set; }
        public Nullable<double> BslX { get; set; }
        public Nullable<double> BslY { get; set; }
        /// <summary>
        /// The StorMeet counts are the last N-count block before the four blocks below, which have
        /// amounts only.
        /// </summary>
        public Nullable<int> NStorMeetC { get; set; }
        public Nullable<int> NStorMeetG { get; set; }
        public Nullable<int> NStorMeetR { get; set; }
        public Nullable<int> NStorMeetM { get; set; }
        public Nullable<int> NStorMeetN { get; set; }
        public Nullable<int> NStorMeetP { get; set; }
        public Nullable<int> NStorMeetW { get; set; }
        public Nullable<int> NStorMeetX { get; set; }
        public Nullable<int> NStorMeetY { get; set; }
        public Nullable<double> StorMeetC { get; set; }
        public Nullable<double> StorMeetG { get; set; }
        public Nullable<double> StorMeetR { get; set; }
        public Nullable<double> StorMeetM { get; set; }
        public Nullable<double> StorMeetN { get; set; }
        public Nullable<double> StorMeetP { get; set; }
        public Nullable<double> StorMeetW { get; set; }
        public Nullable<double> StorMeetX { get; set; }
        public Nullable<double> StorMeetY { get; set; }
        /// <summary>
        /// Tel starts the first of four amount blocks (Tel, Var, ScoVar, StorVarie) that have no
        /// N-count partner. A loop that pairs every amount block with a count by adding an N prefix
        /// finds no property for these stems.
        /// </summary>
        public Nullable<double> TelC { get; set; }
        public Nullable<double> TelG { get; set; }
        public Nullable<double> TelR { get; set; }
        public Nullable<double> TelM { get; set; }
        public Nullable<double> TelN { get; set; }
        public Nullable<double> TelP { get; set; }
        public Nullable<double> TelW { get; set; }
        public Nullable<double> TelX { get; set; }
        public Nullable<double> TelY { get; set; }
        /// <summary>
        /// These nine amounts have no count members. Averaging per item is impossible from this
        /// record alone, because the record stores no item count for them.
        /// </summary>
        public Nullable<double> VarC { get; set; }
        public Nullable<double> VarG { get; set; }
        public Nullable<double> VarR { get; set; }
        public Nullable<double> VarM { get; set; }
        public Nullable<double> VarN { get; set; }
        public Nullable<double> VarP { get; set; }
        public Nullable<double> VarW { get; set; }
        public Nullable<double> VarX { get; set; }
        public Nullable<double> VarY { get; set; }
        /// <summary>
        /// ScoVar is another amount-only block, with the same nine suffixes and no matching count.
        /// </summary>
        public Nullable<double> ScoVarC { get; set; }
        public Nullable<double> ScoVarG { get; set; }
        public Nullable<double> ScoVarR { get; set; }
        public Nullable<double> ScoVarM { get; set; }
        public Nullable<double> ScoVarN { get; set; }
        public Nullable<double> ScoVarP { get; set; }
        public Nullable<double> ScoVarW { get; set; }
        public Nullable<double> ScoVarX { get; set; }
        public Nullable<double> ScoVarY { get; set; }
        /// <summary>
        /// This stem is StorVarie, not StorVar. Code that derives it from Var by adding a Stor
        /// prefix misses all nine members.
        /// </summary>
        public Nullable<double> StorVarieC { get; set; }
        public Nullable<double> StorVarieG { get; set; }
        public Nullable<double> StorVarieR { get; set; }
        public Nullable<double> StorVarieM { get; set; }
        public Nullable<double> StorVarieN { get; set; }
        public Nullable<double> StorVarieP { get; set; }
        public Nullable<double> StorVarieW { get; set; }
        public Nullable<double> StorVarieX { get; set; }
        public Nullable<double> StorVarieY { get; set; }
        /// <summary>
        /// This is a count block without an amount partner: TotPax_H_M and TotPax_H, followed by
        /// the nine NPax counts. Neither of the two totals is kept equal to the sum of the nine.
        /// </summary>
        public Nullable<int> TotPax_H_M { get; set; }
        public Nullable<int> TotPax_H { get; set; }
        public Nullable<int> NPaxC { get; set; }
        public Nullable<int> NPaxG { get; set; }
        public Nullable<int> NPaxR { get; set; }
        public Nullable<int> NPaxM { get; set; }
        public Nullable<int> NPaxN { get; set; }
        public Nullable<int> NPaxP { get; set; }
        public Nullable<int> NPaxW { get; set; }
        public Nullable<int> NPaxX { get; set; }
        public Nullable<int> NPaxY { get; set; }
        /// <summary>
        /// This starts twelve NPag/Pag block pairs that run down to the NPagBancomat and
        /// PagBancomat blocks. Each pair is an int? count block followed by a double? amount block
        /// with the usual nine suffixes.
        /// </summary>
        public Nullable<int> NPagBonC { get; set; }
        public Nullable<int> NPagBonG { get; set; }
        public Nullable<int> NPagBonR { get; set; }
        public Nullable<int> NPagBonM { get; set; }
        public Nullable<int> NPagBonN { get; set; }
        public Nullable<int> NPagBonP { get; set; }
        public Nullable<int> NPagBonW { get; set; }
        public Nullable<int> NPagBonX { get; set; }
        public Nullable<int> NPagBonY { get; set; }
        public Nullable<double> PagBonC { get; set; }
        public Nullable<double> PagBonG { get; set; }
        public Nullable<double> PagBonR { get; set; }
        public Nullable<double> PagBonM { get; set; }
        public Nullable<double> PagBonN { get; set; }
        public Nullable<double> PagBonP { get; set; }
        public Nullable<double> PagBonW { get; set; }
        public Nullable<double> PagBonX { get; set; }
        public Nullable<double> PagBonY { get; set; }
        /// <summary>
        /// The count and amount blocks in this group keep the usual C to Y order and standard
        /// casing throughout.
        /// </summary>
        public Nullable<int> NPagCashC { get; set; }
        public Nullable<int> NPagCashG { get; set; }
        public Nullable<int> NPagCashR { get; set; }
        public Nullable<int> NPagCashM { get; set; }
        public Nullable<int> NPagCashN { get; set; }
        public Nullable<int> NPagCashP { get; set; }
        public Nullable<int> NPagCashW { get; set; }
        public Nullable<int> NPagCashX { get; set; }
        public Nullable<int> NPagCashY { get; set; }
        public Nullable<double> PagCashC { get; set; }
        public Nullable<double> PagCashG { get; set; }
        public Nullable<double> PagCashR { get; set; }
        public Nullable<double> PagCashM { get; set; }
        public Nullable<double> PagCashN { get; set; }
        public Nullable<double> PagCashP { get; set; }
        public Nullable<double> PagCashW { get; set; }
        public Nullable<double> PagCashX { get; set; }
        public Nullable<double> PagCashY { get; set; }
        /// <summary>
        /// The NPagPos and NPagPosAltri blocks both start with NPagPos. A prefix search on
        /// "NPagPos" therefore matches both, while an exact name such as NPagPosC picks only this
        /// block.
        /// </summary>
        public Nullable<int> NPagPosC { get; set; }
        public Nullable<int> NPagPosG { get; set; }
        public Nullable<int> NPagPosR { get; set; }
        public Nullable<int> NPagPosM { get; set; }
        public Nullable<int> NPagPosN { get; set; }
        public Nullable<int> NPagPosP { get; set; }
        public Nullable<int> NPagPosW { get; set; }
        public Nullable<int> NPagPosX { get; set; }
        public Nullable<int> NPagPosY { get; set; }
        public Nullable<double> PagPosC { get; set; }
        public Nullable<double> PagPosG { get; set; }
        public Nullable<double> PagPosR { get; set; }
        public Nullable<double> PagPosM { get; set; }
        public Nullable<double> PagPosN { get; set; }
        public Nullable<double> PagPosP { get; set; }
        public Nullable<double> PagPosW { get; set; }
        public Nullable<double> PagPosX { get; set; }
        public Nullable<double> PagPosY { get; set; }
        /// <summary>
        /// Altri members follow the same nine-suffix layout as the NPagPos blocks before them.
        /// </summary>
        public Nullable<int> NPagPosAltriC { get; set; }
        public Nullable<int> NPagPosAltriG { get; set; }
        public Nullable<int> NPagPosAltriR { get; set; }
        public Nullable<int> NPagPosAltriM { get; set; }
        public Nullable<int> NPagPosAltriN { get; set; }
        public Nullable<int> NPagPosAltriP { get; set; }
        public Nullable<int> NPagPosAltriW { get; set; }
        public Nullable<int> NPagPosAltriX { get; set; }
        public Nullable<int> NPagPosAltriY { get; set; }
        public Nullable<double> PagPosAltriC { get; set; }
        public Nullable<double> PagPosAltriG { get; set; }
        public Nullable<double> PagPosAltriR { get; set; }
        public Nullable<double> PagPosAltriM { get; set; }
        public Nullable<double> PagPosAltriN { get; set; }
        public Nullable<double> PagPosAltriP { get; set; }
        public Nullable<double> PagPosAltriW { get; set; }
        public Nullable<double> PagPosAltriX { get; set; }
        public Nullable<double> PagPosAltriY { get; set; }
        /// <summary>
        /// This count block and the eight pairs that follow repeat the same layout. Each has nine
        /// int? counts, then nine double? amounts with the matching suffixes.
        /// </summary>
        public Nullable<int> NPagVisaC { get; set; }
        public Nullable<int> NPagVisaG { get; set; }
        public Nullable<int> NPagVisaR { get; set; }
        public Nullable<int> NPagVisaM { get; set; }
        public Nullable<int> NPagVisaN { get; set; }
        public Nullable<int> NPagVisaP { get; set; }
        public Nullable<int> NPagVisaW { get; set; }
        public Nullable<int> NPagVisaX { get; set; }
        public Nullable<int> NPagVisaY { get; set; }
        public Nullable<double> PagVisaC { get; set; }
        public Nullable<double> PagVisaG { get; set; }
        public Nullable<double> PagVisaR { get; set; }
        public Nullable<double> PagVisaM { get; set; }
        public Nullable<double> PagVisaN { get; set; }
        public Nullable<double> PagVisaP { get; set; }
        public Nullable<double> PagVisaW { get; set; }
        public Nullable<double> PagVisaX { get; set; }
        public Nullable<double> PagVisaY { get; set; }
        public Nullable<int> NPagViPayC { get; set; }
        public Nullable<int> NPagViPayG { get; set; }
        public Nullable<int> NPagViPayR { get; set; }
        public Nullable<int> NPagViPayM { get; set; }
        public Nullable<int> NPagViPayN { get; set; }
        public Nullable<int> NPagViPayP { get; set; }
        public Nullable<int> NPagViPayW { get; set; }
        public Nullable<int> NPagViPayX { get; set; }
        public Nullable<int> NPagViPayY { get; set; }
        public Nullable<double> PagViPayC { get; set; }
        public Nullable<double> PagViPayG { get; set; }
        public Nullable<double> PagViPayR { get; set; }
        public Nullable<double> PagViPayM { get; set; }
        public Nullable<double> PagViPayN { get; set; }
        public Nullable<double> PagViPayP { get; set; }
        public Nullable<double> PagViPayW { get; set; }
        public Nullable<double> PagViPayX { get; set; }
        public Nullable<double> PagViPayY { get; set; }
        public Nullable<int> NPagAmexC { get; set; }
        public Nullable<int> NPagAmexG { get; set; }
        public Nullable<int> NPagAmexR { get; set; }
        public Nullable<int> NPagAmexM { get; set; }
        public Nullable<int> NPagAmexN { get; set; }
        public Nullable<int> NPagAmexP { get; set; }
        public Nullable<int> NPagAmexW { get; set; }
        public Nullable<int> NPagAmexX { get; set; }
        public Nullable<int> NPagAmexY { get; set; }
        public Nullable<double> PagAmexC { get; set; }
        public Nullable<double> PagAmexG { get; set; }
        public Nullable<double> PagAmexR { get; set; }
        public Nullable<double> PagAmexM { get; set; }
        public Nullable<double> PagAmexN { get; set; }
        public Nullable<double> PagAmexP { get; set; }
        public Nullable<double> PagAmexW { get; set; }
        public Nullable<double> PagAmexX { get; set; }
        public Nullable<double> PagAmexY { get; set; }
        public Nullable<int> NPagDinersC { get; set; }
        public Nullable<int> NPagDinersG { get; set; }
        public Nullable<int> NPagDinersR { get; set; }
        public Nullable<int> NPagDinersM { get; set; }
        public Nullable<int> NPagDinersN { get; set; }
        public Nullable<int> NPagDinersP { get; set; }
        public Nullable<int> NPagDinersW { get; set; }
        public Nullable<int> NPagDinersX { get; set; }
        public Nullable<int> NPagDinersY { get; set; }
        public Nullable<double> PagDinersC { get; set; }
        public Nullable<double> PagDinersG { get; set; }
        public Nullable<double> PagDinersR { get; set; }
        public Nullable<double> PagDinersM { get; set; }
        public Nullable<double> PagDinersN { get; set; }
        public Nullable<double> PagDinersP { get; set; }
        public Nullable<double> PagDinersW { get; set; }
        public Nullable<double> PagDinersX { get; set; }
        public Nullable<double> PagDinersY { get; set; }
        public Nullable<int> NPagMaestroC { get; set; }
        public Nullable<int> NPagMaestroG { get; set; }
        public Nullable<int> NPagMaestroR { get; set; }
        public Nullable<int> NPagMaestroM { get; set; }
        public Nullable<int> NPagMaestroN { get; set; }
        public Nullable<int> NPagMaestroP { get; set; }
        public Nullable<int> NPagMaestroW { get; set; }
        public Nullable<int> NPagMaestroX { get; set; }
        public Nullable<int> NPagMaestroY { get; set; }
        public Nullable<double> PagMaestroC { get; set; }
        public Nullable<double> PagMaestroG { get; set; }
        public Nullable<double> PagMaestroR { get; set; }
        public Nullable<double> PagMaestroM { get; set; }
        public Nullable<double> PagMaestroN { get; set; }
        public Nullable<double> PagMaestroP { get; set; }
        public Nullable<double> PagMaestroW { get; set; }
        public Nullable<double> PagMaestroX { get; set; }
        public Nullable<double> PagMaestroY { get; set; }
        public Nullable<int> NPagMasterC { get; set; }
        public Nullable<int> NPagMasterG { get; set; }
        public Nullable<int> NPagMasterR { get; set; }
        public Nullable<int> NPagMasterM { get; set; }
        public Nullable<int> NPagMasterN { get; set; }
        public Nullable<int> NPagMasterP { get; set; }
        public Nullable<int> NPagMasterW { get; set; }
        public Nullable<int> NPagMasterX { get; set; }
        public Nullable<int> NPagMasterY { get; set; }
        public Nullable<double> PagMasterC { get; set; }
        public Nullable<double> PagMasterG { get; set; }
        public Nullable<double> PagMasterR { get; set; }
        public Nullable<double> PagMasterM { get; set; }
        public Nullable<double> PagMasterN { get; set; }
        public Nullable<double> PagMasterP { get; set; }
        public Nullable<double> PagMasterW { get; set; }
        public Nullable<double> PagMasterX { get; set; }
        public Nullable<double> PagMasterY { get; set; }
        public Nullable<int> NPagJCBC { get; set; }
        public Nullable<int> NPagJCBG { get; set; }
        public Nullable<int> NPagJCBR { get; set; }
        public Nullable<int> NPagJCBM { get; set; }
        public Nullable<int> NPagJCBN { get; set; }
        public Nullable<int> NPagJCBP { get; set; }
        public Nullable<int> NPagJCBW { get; set; }
        public Nullable<int> NPagJCBX { get; set; }
        public Nullable<int> NPagJCBY { get; set; }
        public Nullable<double> PagJCBC { get; set; }
        public Nullable<double> PagJCBG { get; set; }
        public Nullable<double> PagJCBR { get; set; }
        public Nullable<double> PagJCBM { get; set; }
        public Nullable<double> PagJCBN { get; set; }
        public Nullable<double> PagJCBP { get; set; }
        public Nullable<double> PagJCBW { get; set; }
        public Nullable<double> PagJCBX { get; set; }
        public Nullable<double> PagJCBY { get; set; }
        /// <summary>
        /// This is the last of the twelve NPag/Pag pairs. Its amount block ends the suffixed blocks
        /// of this kind.
        /// </summary>
        public Nullable<int> NPagBancomatC { get; set; }
        public Nullable<int> NPagBancomatG { get; set; }
        public Nullable<int> NPagBancomatR { get; set; }
        public Nullable<int> NPagBancomatM { get; set; }
        public Nullable<int> NPagBancomatN { get; set; }
        public Nullable<int> NPagBancomatP { get; set; }
        public Nullable<int> NPagBancomatW { get; set; }
        public Nullable<int> NPagBancomatX { get; set; }
        public Nullable<int> NPagBancomatY { get; set; }
        public Nullable<double> PagBancomatC { get; set; }
        public Nullable<double> PagBancomatG { get; set; }
        public Nullable<double> PagBancomatR { get; set; }
        public Nullable<double> PagBancomatM { get; set; }
        public Nullable<double> PagBancomatN { get; set; }
        public Nullable<double> PagBancomatP { get; set; }
        public Nullable<double> PagBancomatW { get; set; }
        public Nullable<double> PagBancomatX { get; set; }
        public Nullable<double> PagBancomatY { get; set; }
        /// <summary>
        /// From here the layout changes to triples: two int? counts (NCam… and NPax…) and one
        /// double? amount. They come first for Int, then Ext, then Err, Altri and fifteen numbered
        /// triples, and each triple's three members sit next to each other.
        /// </summary>
        public Nullable<int> NCamPortInt { get; set; }
        public Nullable<int> NPaxPortInt { get; set; }
        public Nullable<double> TotFattPortInt { get; set; }
        /// <summary>
        /// The Int and Ext triples name their amount TotFattPort…. The triples after them drop that
        /// prefix and name it Port….
        /// </summary>
        public Nullable<int> NCamPortExt { get; set; }
        public Nullable<int> NPaxPortExt { get; set; }
        public Nullable<double> TotFattPortExt { get; set; }
        /// <summary>
        /// The amount here is PortExtErr, not TotFattPortExtErr. Code that builds the three names
        /// of a triple must follow that per-triple spelling.
        /// </summary>
        public Nullable<int> NCamPortExtErr { get; set; }
        public Nullable<int> NPaxPortExtErr { get; set; }
        public Nullable<double> PortExtErr { get; set; }
        /// <summary>
        /// The Altri triple uses the same three-member shape as the Err triple above.
        /// </summary>
        public Nullable<int> NCamPortExtAltri { get; set; }
        public Nullable<int> NPaxPortExtAltri { get; set; }
        public Nullable<double> PortExtAltri { get; set; }
        /// <summary>
        /// The numbered triples run from _1 to _15, with no _0. Building $"NCamPortExt_{i}" for i
        /// from 1 to 15 finds every member, and an i of 0 or 16 finds none.
        /// </summary>
        public Nullable<int> NCamPortExt_1 { get; set; }
        public Nullable<int> NPaxPortExt_1 { get; set; }
        public Nullable<double> PortExt_1 { get; set; }
        public Nullable<int> NCamPortExt_2 { get; set; }
        public Nullable<int> NPaxPortExt_2 { get; set; }
        public Nullable<double> PortExt_2 { get; set; }
        public Nullable<int> NCamPortExt_3 { get; set; }
        public Nullable<int> NPaxPortExt_3 { get; set; }
        public Nullable<double> PortExt_3 { get; set; }
        public Nullable<int> NCamPortExt_4 { get; set; }
        public Nullable<int> NPaxPortExt_4 { get; set; }
        public Nullable<double> PortExt_4 { get; set; }
        public Nullable<int> NCamPortExt_5 { get; set; }
        public Nullable<int> NPaxPortExt_5 { get; set; }
        public Nullable<double> PortExt_5 { get; set; }
        public Nullable<int> NCamPortExt_6 { get; set; }
        public Nullable<int> NPaxPortExt_6 { get; set; }
        public Nullable<double> PortExt_6 { get; set; }
        public Nullable<int> NCamPortExt_7 { get; set; }
        public Nullable<int> NPaxPortExt_7 { get; set; }
        public Nullable<double> PortExt_7 { get; set; }
        public Nullable<int> NCamPortExt_8 { get; set; }
        public Nullable<int> NPaxPortExt_8 { get; set; }
        public Nullable<double> PortExt_8 { get; set; }
        public Nullable<int> NCamPortExt_9 { get; set; }
        public Nullable<int> NPaxPortExt_9 { get; set; }
        public Nullable<double> PortExt_9 { get; set; }
        public Nullable<int> NCamPortExt_10 { get; set; }
        public Nullable<int> NPaxPortExt_10 { get; set; }
        public Nullable<double> PortExt_10 { get; set; }
        public Nullable<int> NCamPortExt_11 { get; set; }
        public Nullable<int> NPaxPortExt_11 { get; set; }
        public Nullable<double> PortExt_11 { get; set; }
        public Nullable<int> NCamPortExt_12 { get; set; }
        public Nullable<int> NPaxPortExt_12 { get; set; }
        public Nullable<double> PortExt_12 { get; set; }
        public Nullable<int> NCamPortExt_13 { get; set; }
        public Nullable<int> NPaxPortExt_13 { get; set; }
        public Nullable<double> PortExt_13 { get; set; }
        public Nullable<int> NCamPortExt_14 { get; set; }
        public Nullable<int> NPaxPortExt_14 { get; set; }
        public Nullable<double> PortExt_14 { get; set; }
        /// <summary>
        /// _15 is the highest numbered triple.
        /// </summary>
        public Nullable<int> NCamPortExt_15 { get; set; }
        public Nullable<int> NPaxPortExt_15 { get; set; }
        public Nullable<double> PortExt_15 { get; set; }
        /// <summary>
        /// GgConta stands alone as an int?, with no suffix block or amount beside it.
        /// </summary>
        public Nullable<int> GgConta { get; set; }
        /// <summary>
        /// The TotProd block has eleven double? members: _H_M and _H first, then the nine suffixes.
        /// The two leading totals are stored independently of the nine.
        /// </summary>
        public Nullable<double> TotProd_H_M { get; set; }
        public Nullable<double> TotProd_H { get; set; }
        public Nullable<double> TotProdC { get; set; }
        public Nullable<double> TotProdG { get; set; }
        public Nullable<double> TotProdR { get; set; }
        public Nullable<double> TotProdM { get; set; }
        public Nullable<double> TotProdN { get; set; }
        public Nullable<double> TotProdP { get; set; }
        public Nullable<double> TotProdW { get; set; }
        public Nullable<double> TotProdX { get; set; }
        public Nullable<double> TotProdY { get; set; }
        /// <summary>
        /// TotFattAlb uses the same eleven-member layout as TotProd.
        /// </summary>
        public Nullable<double> TotFattAlb_H_M { get; set; }
        public Nullable<double> TotFattAlb_H { get; set; }
        public Nullable<double> TotFattAlbC { get; set; }
        public Nullable<double> TotFattAlbG { get; set; }
        public Nullable<double> TotFattAlbR { get; set; }
        public Nullable<double> TotFattAlbM { get; set; }
        public Nullable<double> TotFattAlbN { get; set; }
        public Nullable<double> TotFattAlbP { get; set; }
        public Nullable<double> TotFattAlbW { get; set; }
        public Nullable<double> TotFattAlbX { get; set; }
        public Nullable<double> TotFattAlbY { get; set; }
        /// <summary>
        /// TotFattAlbCol also uses the eleven-member layout, repeating TotFattAlb's shape with the
        /// Col insertion.
        /// </summary>
        public Nullable<double> TotFattAlbCol_H_M { get; set; }
        public Nullable<double> TotFattAlbCol_H { get; set; }
        public Nullable<double> TotFattAlbColC { get; set; }
        public Nullable<double> TotFattAlbColG { get; set; }
        public Nullable<double> TotFattAlbColR { get; set; }
        public Nullable<double> TotFattAlbColM { get; set; }
        public Nullable<double> TotFattAlbColN { get; set; }
        public Nullable<double> TotFattAlbColP { get; set; }
        public Nullable<double> TotFattAlbColW { get; set; }
        public Nullable<double> TotFattAlbColX { get; set; }
        public Nullable<double> TotFattAlbColY { get; set; }
        /// <summary>
        /// From here to TotFattStorCene_H there are fourteen pairs of double? members, each with an
        /// _H_M and an _H form and no per-suffix breakdown. The two members of a pair are not
        /// computed from each other.
        /// </summary>
        public Nullable<double> TotFattCam_H_M { get; set; }
        public Nullable<double> TotFattCam_H { get; set; }
        public Nullable<double> TotFattCamExt_H_M { get; set; }
        public Nullable<double> TotFattCamExt_H { get; set; }
        public Nullable<double> TotFattOmaCam_H_M { get; set; }
        public Nullable<double> TotFattOmaCam_H { get; set; }
        public Nullable<double> TotFattScoCam_H_M { get; set; }
        public Nullable<double> TotFattScoCam_H { get; set; }
        public Nullable<double> TotFattStorCam_H_M { get; set; }
        public Nullable<double> TotFattStorCam_H { get; set; }
        public Nullable<double> TotFattCol_H_M { get; set; }
        public Nullable<double> TotFattCol_H { get; set; }
        public Nullable<double> TotFattExtraCol_H_M { get; set; }
        public Nullable<double> TotFattExtraCol_H { get; set; }
        public Nullable<double> TotFattStorCol_H_M { get; set; }
        public Nullable<double> TotFattStorCol_H { get; set; }
        public Nullable<double> TotFattPranzi_H_M { get; set; }
        public Nullable<double> TotFattPranzi_H { get; set; }
        public Nullable<double> TotFattExtraPranzi_H_M { get; set; }
        public Nullable<double> TotFattExtraPranzi_H { get; set; }
        public Nullable<double> TotFattStorPra_H_M { get; set; }
        public Nullable<double> TotFattStorPra_H { get; set; }
        public Nullable<double> TotFattCene_H_M { get; set; }
        public Nullable<double> TotFattCene_H { get; set; }
        public Nullable<double> TotFattExtraCene_H_M { get; set; }
        public Nullable<double> TotFattExtraCene_H { get; set; }
        public Nullable<double> TotFattStorCene_H_M { get; set; }
        public Nullable<double> TotFattStorCene_H { get; set; }
        /// <summary>
        /// The last seventeen members are single double? amounts with no suffix and no _H forms.
        /// None of them is computed from the suffixed blocks above.
        /// </summary>
        public Nullable<double> TotFattBar { get; set; }
        public Nullable<double> TotFattFriBar { get; set; }
        public Nullable<double> TotFattRoSer { get; set; }
        public Nullable<double> TotFattStorBar { get; set; }
        public Nullable<double> TotFattSalRiu { get; set; }
        public Nullable<double> TotFattCoffBreak { get; set; }
        public Nullable<double> TotFattBusLun { get; set; }
        public Nullable<double> TotFattStorMeet { get; set; }
        public Nullable<double> TotFattPark { get; set; }
        public Nullable<double> TotFattBusNav { get; set; }
        public Nullable<double> TotFattStorTrasp { get; set; }
        public Nullable<double> TotFattLav { get; set; }
        public Nullable<double> TotFattStorLav { get; set; }
        public Nullable<double> TotFattTel { get; set; }
        public Nullable<double> TotFattVarie { get; set; }
        public Nullable<double> TotFattScoVar { get; set; }
        /// <summary>
        /// This is the last member of the record. As with the rest, a new instance leaves it null
        /// until a caller assigns it.
        /// </summary>
        public Nullable<double> TotFattStorVarie { get; set; }

    }
}
