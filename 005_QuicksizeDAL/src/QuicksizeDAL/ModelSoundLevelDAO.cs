/*
 * Looks up the sound level figures for one generator model. The model name is first turned into an
 * id through GeneratorModelDAO. The sound level rows for that id are then read from the genset
 * SQLite database and folded into a single ModelSoundLevel.
 */
using System.Globalization;
using System;

using QuicksizeDAL.QuickSizeMobile;
using QuickSizeBO;
using System.Text;


namespace QuicksizeDAL
{
    public class ModelSoundLevelDAO : BaseDAO
    {
        /// <summary>
        /// Kept so that the same database path can be handed to GeneratorModelDAO.
        /// </summary>
        private string DbPath;

        public ModelSoundLevelDAO(string dbPath = null) : base(dbPath)
        {
            DbPath = dbPath;
        }
        //Get all modelSoundLeve for a specific model

        public ModelSoundLevel GetSoundLevelsByModel(string gensetModel)
        {
            //Get Genset Id by model

            int? gensetId = new GeneratorModelDAO(DbPath).GetGeneratorModelId(gensetModel);

            // An unknown model name yields null before any sound query runs. A known model with no
            // sound rows also yields null, below.
            if (!gensetId.HasValue)
            {
                return null;
            }

            this._dataTable = new QuicksizeDAL.QuickSizeMobile.DataTable();
            this._queryBuilder = new StringBuilder();
            this._queryBuilder.AppendFormat("SELECT {0}.{1} AS '{0}_{1}',  ", MODEL_SOUND_LEVEL_TABLE, ID_MODEL);
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}', ", MODEL_SOUND_LEVEL_TABLE, "sound_level");
            this._queryBuilder.AppendFormat("{0}.{1} AS '{0}_{1}' ", MODEL_SOUND_LEVEL_TABLE, "dba");
            this._queryBuilder.AppendFormat("FROM {0} ", MODEL_SOUND_LEVEL_TABLE);
            this._queryBuilder.AppendFormat("WHERE {0} = {1} ", ID_MODEL, gensetId.Value);
            // This query uses the genset connection string, not the user one used by the other
            // DAOs here.
            this._dataTable = new SqliteDatabase(this._genset_connectionString).ExecuteQuery(this._queryBuilder.ToString());

            if (this._dataTable.Rows.Count == 0)
            {
                return null;
            }

            ModelSoundLevel result = new ModelSoundLevel();
            foreach(DataRow row in this._dataTable.Rows)
            {
                int id_model = Convert.ToInt32(row["model_sound_level_id_model"]);
                int sound_level = Convert.ToInt32(row["model_sound_level_sound_level"]);
                string dba = row["model_sound_level_dba"].ToString();

                decimal decib;

                // The dba text is parsed with the invariant culture, so "72.5" reads as 72.5
                // whatever the device locale. A row that fails to parse is skipped and does not
                // even set GeneratorId.
                if (decimal.TryParse(dba, NumberStyles.Number, CultureInfo.InvariantCulture, out decib))
                {
                    result.GeneratorId = id_model;

                    // Sound level 0 fills WeatherSoundLevel, and 1 and 2 fill SoundLevel1 and
                    // SoundLevel2. Any other value is ignored, and if two rows share a level the
                    // later one wins.
                    switch (sound_level)
                    {
                        case 0:
                            result.WeatherSoundLevel = decib;
                            break;

                        case 1:
                            result.SoundLevel1 = decib;
                            break;

                        case 2:
                            result.SoundLevel2 = decib;
                            break;
                    }
                }
            }
            // If every row failed to parse, a non-null object with default values is still
            // returned.
            return result;
        }
    }
}
