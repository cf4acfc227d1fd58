using System;
using System.Data.SQLite;

namespace Brarivik.Fdt2.RfidDtm.Ui.Models
{
    /// <summary>A chip maker (12-bit mask designer id of the TID).</summary>
    public class IcManufactor
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>A chip model of a maker with the sizes of its TID and user memory in words.</summary>
    public class IcModel
    {
        public int ManufactorId { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public int TidWords { get; set; } = 6;

        public int UserWords { get; set; }
    }

    /// <summary>
    /// Chip makers and models from the RFID resource database (tables IcManufactors and IcModels).
    /// </summary>
    public class IcRepository : IDisposable
    {
        private readonly string _databasePath;

        public IcRepository(string databasePath)
        {
            _databasePath = databasePath;
        }

        /// <summary>Maker and model of a TID; either is null when the database does not know it.</summary>
        public Tuple<IcManufactor, IcModel> GetManufactorAndModel(int manufactorId, int modelId)
        {
            IcManufactor manufactor = null;
            IcModel model = null;
            using (var connection = new SQLiteConnection("Data Source=" + _databasePath + ";Read Only=True"))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT Name FROM IcManufactors WHERE Id = @id";
                    cmd.Parameters.AddWithValue("@id", manufactorId);
                    var name = cmd.ExecuteScalar();
                    if (name != null && name != DBNull.Value)
                        manufactor = new IcManufactor { Id = manufactorId, Name = name.ToString() };
                }
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "SELECT Name, TidWords, UserWords FROM IcModels WHERE ManufactorId = @manufactor AND Id = @id";
                    cmd.Parameters.AddWithValue("@manufactor", manufactorId);
                    cmd.Parameters.AddWithValue("@id", modelId);
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            model = new IcModel
                            {
                                ManufactorId = manufactorId,
                                Id = modelId,
                                Name = reader.GetString(0),
                                TidWords = Convert.ToInt32(reader.GetValue(1)),
                                UserWords = Convert.ToInt32(reader.GetValue(2))
                            };
                        }
                    }
                }
            }
            return Tuple.Create(manufactor, model);
        }

        /// <summary>Releases the pooled connections to the database.</summary>
        public void CleanUp()
        {
            SQLiteConnection.ClearAllPools();
        }

        public void Dispose()
        {
            CleanUp();
        }
    }
}
