/*
 * Maps table TABINDOP to an EF Core entity with an int key TabIndOpId and one code column. The
 * code's setter stores what the inherited Truncate returns for limit 6, matching its StringLength
 * attribute.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;

namespace SmartDatabaseMappings.Model
{
    [Table("TABINDOP")]
    [PrimaryKey("TabIndOpId")]
    public class TabIndOp : ModelBase
    {
        [Column("TABINDOP_ID")]
        public int          TabIndOpId      { get; set; }

        [Column("TABINDOP_CODIGO")]
        [StringLength(6)]
        public string      TabIndOpCodigo  {
            get => _tabIndOpCodigo;
            set => _tabIndOpCodigo = Truncate(value, 6);
        }
        private string _tabIndOpCodigo;
    }
}
