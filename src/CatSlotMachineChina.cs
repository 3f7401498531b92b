// The cat slot machine with Chinese artwork, shown instead of CatSlotMachine for Chinese.
[System.Serializable]
public class CatSlotMachineChina : CatSlotMachine
{
}
