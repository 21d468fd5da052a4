/*
 * Builds a single DataTable inside its own DataSet, with one row for each instrument or socket
 * resource in a list of VisaOpenRollupStruct records. The analysis constructor first builds the
 * schema and then converts each record into display values: manager text, a status icon, a
 * multi-line alias list and enum names. AddRow fills the columns by position, so its value order
 * has to follow the order in which InitializeTableSchema adds the columns. The static GetRow
 * readers pull single cells back out of rows of this table. The DataSet and DataTable properties
 * return the instances created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace Agilent.TMFramework.Connectivity
{
    /// <summary>
    /// Manages a DataTable for "Add a Device".
    /// The DataTable is held inside a DataSet.
    /// </summary>
    public class VisaOpenRollup
    {
        #region Public Inner Types

        /// <summary>
        /// This is the status that picks a row's icon. GetIconBitmap maps Ok, Problem and Warning
        /// to images 0, 1 and 2, maps Unknown to image 5, and maps None to no icon at all.
        /// </summary>
        public enum DisplayedStatus
        {
            Unknown,
            None,
            Ok,
            Warning,
            Problem,
        }

        #endregion

        #region Constants

        /// <summary>
        /// Name of the VisaIdRollup table.
        /// </summary>
        public const string DTName = "VORecords";

        /// <summary>
        /// Column containing integer row ID, sequentially assigned with no correspondence to the model.
        /// </summary>
        public const string IDCol = "IDCol";

        public const string VisaRecordIndexCol = "VisaRecordIndexCol";

        /// <summary>
        /// Contains the string representation of a VisaId, a closed resource descriptor.
        /// </summary>
        public const string VisaIdCol = "Device";

        /// <summary>
        /// Holds the record's predicted resource descriptor, which CreateRows takes from
        /// AlternateResourceDescriptor.
        /// </summary>
        public const string RelatedVisaIdCol = "RelatedVisaIdCol";

        /// <summary>
        /// Contains the aliases of the VISA resource in Device Id.
        /// </summary>
        public const string VisaAliasCol = "Alias";

        /// <summary>
        /// String giving the VISA owner.
        /// </summary>
        public const string VisaManagerCol = "Manager";

        /// <summary>
        /// Indicates whether the current VISA VisaId is reported by viFindRsrc.
        /// </summary>
        public const string ViFindRsrcCol = "Reported";

        /// <summary>
        /// Short, data-centric description of the VISA resource's status.
        /// </summary>
        public const string ShortDiscussionCol = "Discussion";

        /// <summary>
        /// Details and ambiguities around the short description.
        /// </summary>
        public const string DetailDiscussionCol = "Detail";

        /// <summary>
        /// Contains status symbols.
        /// </summary>
        public const string StatusIconCol = "StatusIcon";

        /// <summary>
        /// Status message indicating the cause of the status.
        /// </summary>
        public const string StatusMessageCol = "StatusMesssageCol";

        /// <summary>
        /// Indicates whether the VISA VisaId is currently reachable.
        /// </summary>
        public const string ReachableCol = "ReachableCol";

        /// <summary>
        /// Holds the name of the record's ResourceStatus enum value as text.
        /// </summary>
        public const string IndicatedStatusCol = "IndicatedStatusCol";

        /// <summary>
        /// Holds the ComputerStandardInterface flag as a typed bool.
        /// </summary>
        public const string ComputerStandardCol = "ComputerStandardCol";

        /// <summary>
        /// Holds the name of the record's CollisionState enum value as text.
        /// </summary>
        public const string CollisionStateCol = "CollisionStateCol";

        /// <summary>
        /// These four columns hold the name and action strings for up to two per-row buttons,
        /// copied unchanged from the struct's Button1 and Button2 fields.
        /// </summary>
        public const string Button1NameCol = "Button1NameCol";

        public const string Button1ActionCol = "Button1ActionCol";

        public const string Button2NameCol = "Button2NameCol";

        public const string Button2ActionCol = "Button2ActionCol";

        #endregion

        #region Private Data

        /// <summary>
        /// Both the DataSet and the DataTable are created once in a constructor and never replaced,
        /// so DataSet and DataTable return the same instances for the object's whole life.
        /// </summary>
        private DataSet _ds;
        private DataTable _dt;
        /// <summary>
        /// Used as the manager text for records whose ManagedBy is neither of the two values that
        /// map to resource strings. It stays empty when the parameterless constructor is used.
        /// </summary>
        private string _primaryVisaName = string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an empty table that already has the full schema. Rows can then be added only
        /// through AddRow.
        /// </summary>
        public VisaOpenRollup()
        {
            _ds = new System.Data.DataSet();
            _dt = _ds.Tables.Add(DTName);
            InitializeTableSchema();
        }

        public VisaOpenRollup(List<VisaOpenRollupStruct> analysisData, ImageList statusImages, string primaryVisaManufacturerName)
        {
            _ds = new System.Data.DataSet();
            _dt = _ds.Tables.Add(DTName);
            _primaryVisaName = primaryVisaManufacturerName;
            // The schema has to exist before CreateRows runs, because AddRow fills cells by column
            // position.
            InitializeTableSchema();
            CreateRows(analysisData, statusImages);
        }

        #endregion

        #region Initialization

        private void InitializeTableSchema()
        {
            var idColumn = _dt.Columns.Add(IDCol, typeof(int));
            // The integer ID is the primary key, so adding a second row with the same index makes
            // the DataTable throw a ConstraintException.
            _dt.PrimaryKey = new DataColumn[] { idColumn };
            var visaIdColumn = _dt.Columns.Add(VisaIdCol, typeof(string));
            var relatedVisaIdColumn = _dt.Columns.Add(RelatedVisaIdCol, typeof(string));
            var visaAliasColumn = _dt.Columns.Add(VisaAliasCol, typeof(string));
            var visaManagerColumn = _dt.Columns.Add(VisaManagerCol, typeof(string));
            // This column is typed as string because AddRow stores localized yes or no text here,
            // not the flag itself.
            var viFindRsrcColumn = _dt.Columns.Add(ViFindRsrcCol, typeof(string));
            var shortDiscussionColumn = _dt.Columns.Add(ShortDiscussionCol, typeof(string));
            var detailDiscussionColumn = _dt.Columns.Add(DetailDiscussionCol, typeof(string));
            // Icon cells hold Bitmap objects. A null icon is stored as DBNull, which
            // GetRowStatusIcon reads back as null.
            var statusIconColumn = _dt.Columns.Add(StatusIconCol, typeof(Bitmap));
            var statusMessageColumn = _dt.Columns.Add(StatusMessageCol, typeof(string));
            var reachableColumn = _dt.Columns.Add(ReachableCol, typeof(bool));
            var indicatedStatusColumn = _dt.Columns.Add(IndicatedStatusCol, typeof(string));
            var computerStandardColumn = _dt.Columns.Add(ComputerStandardCol, typeof(bool));
            var collisionStateColumn = _dt.Columns.Add(CollisionStateCol, typeof(string));
            var button1NameColumn = _dt.Columns.Add(Button1NameCol, typeof(string));
            var button1ActionColumn = _dt.Columns.Add(Button1ActionCol, typeof(string));
            var button2NameColumn = _dt.Columns.Add(Button2NameCol, typeof(string));
            var button2ActionColumn = _dt.Columns.Add(Button2ActionCol, typeof(string));
        }

        private void CreateRows(List<VisaOpenRollupStruct> analysisData, ImageList statusImages)
        {
            // A null list leaves the table empty without throwing.
            if (null == analysisData)
                return;

            // i advances only for rows that are actually added, so IDs run without gaps. For
            // example, if the second of three records is neither Instr nor Socket, the other two
            // get IDs 0 and 1.
            var i = 0;
            string cell_1_visaId;
            string cell_2_relatedVisaId;
            string cell_3_visaAlias;
            string cell_4_visaManager;
            string cell_6_shortDiscusson;
            string cell_7_detailDiscusson;
            Bitmap cell_8_status;
            string cell_9_statusMessage;
            string cell_10_indicatedStatus;
            string cell_11_collisionState;

            foreach (var s in analysisData)
            {
                if ((VisaResource.ResourceClassEnum.Instr != s.ResourceClass)
                    &&
                    (VisaResource.ResourceClassEnum.Socket != s.ResourceClass))
                {
                    //
                    // Only instrument and socket resource classes are represented in this table.
                    //
                    continue;
                }

                cell_1_visaId = s.ResourceDescriptor;
                cell_2_relatedVisaId = s.AlternateResourceDescriptor;
                cell_3_visaAlias = GetAliasRepresentation(s);
                cell_4_visaManager = string.Empty;
                // Two ManagedBy values map to localized resource strings, and every other value
                // falls back to the primary manufacturer name passed to the constructor.
                if (VisaRecord.ManagedByEnum.Agilent == s.ManagedBy)
                {
                    cell_4_visaManager = ResMgr.GetString("VisaOpenDialog_ManagedbyACE");
                }
                else if (VisaRecord.ManagedByEnum.National == s.ManagedBy)
                {
                    cell_4_visaManager = ResMgr.GetString("VisaOpenDialog_ManagedbyMAX");
                }
                else
                {
                    cell_4_visaManager = _primaryVisaName;
                }
                cell_6_shortDiscusson = s.ShortDescription;
                cell_7_detailDiscusson = s.DetailDescription;
                // Yields null when no image list was supplied or when the symbol is None.
                cell_8_status = GetIconBitmap(statusImages, s.StatusSymbol);
                cell_9_statusMessage = s.StatusDescription;
                // Enum ToString gives the member name, or the number for a value that has no name.
                cell_10_indicatedStatus = s.ResourceStatus.ToString();
                cell_11_collisionState = s.CollisionState.ToString();

                // The arguments follow the column order. VisibleInViFindRsrc is turned into yes or
                // no text inside AddRow, while ReachableFromMain and ComputerStandardInterface go
                // straight into the bool columns.
                AddRow(i++, cell_1_visaId, cell_2_relatedVisaId, cell_3_visaAlias, cell_4_visaManager, s.VisibleInViFindRsrc,
                    cell_6_shortDiscusson, cell_7_detailDiscusson, cell_8_status, cell_9_statusMessage, s.ReachableFromMain,
                    cell_10_indicatedStatus, s.ComputerStandardInterface, cell_11_collisionState,
                    s.Button1Name, s.Button1Action, s.Button2Name, s.Button2Action);
            }
        }

        /// <summary>
        /// Joins up to five aliases with line breaks and sums up the rest as a count. For example,
        /// seven aliases give five lines followed by "(2 more)", three aliases give three lines,
        /// and a null or empty array gives an empty string.
        /// </summary>
        private static string GetAliasRepresentation(VisaOpenRollupStruct s)
        {
            var aliasRepresentation = new StringBuilder();

            if (null != s.Aliases && 0 < s.Aliases.Length)
            {
                aliasRepresentation.Append(s.Aliases[0]);

                var reallyManyAliases = 5 < s.Aliases.Length;

                var lengthBound = reallyManyAliases ? 5 : s.Aliases.Length;

                // This value is zero or negative when there are five aliases or fewer, but it is
                // only read when there are more than five.
                var extraAliasCount = s.Aliases.Length - 5;

                // The loop starts at 1 because the first alias was appended without a leading line
                // break.
                for (int i = 1; i < lengthBound; ++i)
                {
                    aliasRepresentation.Append("\n");
                    aliasRepresentation.Append(s.Aliases[i]);
                }

                if (reallyManyAliases)
                {
                    aliasRepresentation.Append(string.Format("\n({0} more)", extraAliasCount));
                }
            }

            return aliasRepresentation.ToString();
        }

        /// <summary>
        /// Only indexes 0, 1, 2 and 5 of the image list are used. A list with fewer than six images
        /// therefore works only for the Ok, Problem, Warning and None statuses.
        /// </summary>
        private static Bitmap GetIconBitmap(ImageList statusImages, DisplayedStatus status)
        {
            if (null == statusImages)
                return null;

            switch (status)
            {
                case DisplayedStatus.None:
                    {
                        return null;
                    }
                case DisplayedStatus.Ok:
                    {
                        return (Bitmap)statusImages.Images[0];
                    }
                case DisplayedStatus.Problem:
                    {
                        return (Bitmap)statusImages.Images[1];
                    }
                case DisplayedStatus.Unknown:
                    {
                        return (Bitmap)statusImages.Images[5];
                    }
                case DisplayedStatus.Warning:
                    {
                        return (Bitmap)statusImages.Images[2];
                    }
                // Any DisplayedStatus value outside the named members shares the Unknown image.
                default:
                    {
                        return (Bitmap)statusImages.Images[5];
                    }
            }
        }

        /// <summary>
        /// Appends one row. The values must be in column order, and index must not match any
        /// existing row's ID. Callers that used the parameterless constructor fill the table
        /// through this method.
        /// </summary>
        public void AddRow(int index, string visaId, string relatedVisaId, string visaAlias, string visaManager,
            bool inViFindRsrc, string shortDiscussion, string detailDiscussion,
            Bitmap statusIcon, string statusMessage, bool reachable, string indicatedStatus, bool computerStandard, string collisionState,
            string button1Name, string button1Action, string button2Name, string button2Action
            )
        {
            if (null == _dt)
                return;

            // The yes text is the default and is replaced by the no text only when the flag is
            // false.
            var installedAndReported = ResMgr.GetString("VisaOpenDialog_ViFindRsrcYes");
            if (false == inViFindRsrc)
                installedAndReported = ResMgr.GetString("VisaOpenDialog_ViFindRsrcNo");

            // The element order here must match the order of Columns.Add calls in
            // InitializeTableSchema. Swapping two elements of different types fails the column
            // type conversion, and swapping two strings silently puts data in the wrong column.
            object[] row = {
                                index,
                                visaId,
                                relatedVisaId,
                                visaAlias,
                                visaManager,
                                installedAndReported,
                                shortDiscussion,
                                detailDiscussion,
                                statusIcon,
                                statusMessage,
                                reachable,
                                indicatedStatus,
                                computerStandard,
                                collisionState,
                                button1Name,
                                button1Action,
                                button2Name,
                                button2Action
                            };

            // Rows.Add with an object array fills the columns in order, and a duplicate index
            // throws at this point.
            _dt.Rows.Add(row);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a reference to the VisaIdRollupDataSet.
        /// </summary>
        public DataSet DataSet
        {
            get
            {
                return _ds;
            }
        }

        /// <summary>
        /// Gets a reference to the VisaRollupDataTable.
        /// </summary>
        public DataTable DataTable
        {
            get
            {
                return _dt;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each static reader accepts any row of this table and converts the cell with ToString, so
        /// a DBNull cell reads back as an empty string.
        /// </summary>
        public static string GetRowVisaId(DataRow row)
        {
            return row[VisaIdCol].ToString();
        }

        public static string GetRowRelatedVisaId(DataRow row)
        {
            return row[RelatedVisaIdCol].ToString();
        }

        public static string GetRowVisaAlias(DataRow row)
        {
            return row[VisaAliasCol].ToString();
        }

        public static string GetRowDetailedDiscussion(DataRow row)
        {
            // Detail text can contain literal backslash-n pairs, which are turned into real line
            // breaks only on this read path.
            return ExpandNewLines(row[DetailDiscussionCol].ToString());
        }

        public static string GetRowStatusMessage(DataRow row)
        {
            return row[StatusMessageCol].ToString();
        }

        public static Bitmap GetRowStatusIcon(DataRow row)
        {
            // Using as makes a DBNull cell read back as null instead of throwing.
            return row[StatusIconCol] as Bitmap;
        }

        public static string GetRowButton1Name(DataRow row)
        {
            return row[Button1NameCol].ToString();
        }

        public static string GetRowButton1Action(DataRow row)
        {
            return row[Button1ActionCol].ToString();
        }

        public static string GetRowButton2Name(DataRow row)
        {
            return row[Button2NameCol].ToString();
        }

        public static string GetRowButton2Action(DataRow row)
        {
            return row[Button2ActionCol].ToString();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Replaces each two-character backslash-n sequence with Environment.NewLine by way of
        /// AppendLine. For example, "a\\nb\\nc" becomes "a", newline, "b", newline, "c".
        /// </summary>
        private static string ExpandNewLines(string text)
        {
            var result = new StringBuilder();

            var remains = text;

            int newline = remains.IndexOf("\\n");

            while (0 <= newline)
            {
                result.AppendLine(remains.Substring(0, newline));

                // Drops the text already appended plus the two marker characters, so the next
                // search starts after them.
                remains = remains.Remove(0, newline + 2);

                newline = remains.IndexOf("\\n");
            }
            // Whatever follows the last marker, or the whole input when there is no marker, is
            // appended without a trailing line break.
            result.Append(remains);

            return result.ToString();
        }

        #endregion
    }
}
