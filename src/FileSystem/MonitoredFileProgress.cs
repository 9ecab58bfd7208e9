namespace Utils.FileSystem {
    // Delegato che rappresenta la funzione che esegue l'operazione da monitorare
    public delegate void Completedelegate();

    // Delegato per segnalare l'avanzamento con la persentuale e la possibilità di interrompere l'operazione
    public delegate void ProgressChangeDelegate(double Persentage, ref bool Cancel);
}
