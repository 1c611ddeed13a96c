// The namespace ShipCannonOperator and ShipClashPattern open with "using BTL_DEF;". The battle
// definitions they use are global (BtlDef and the battle enums), so it holds nothing.
namespace BTL_DEF
{
}
