using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MsTransmit.Transmit.Network
{
  /// <summary>
  /// Gestion d'une connexion réseau
  /// </summary>
  public class NetworkConnection : IDisposable
  {
    internal static Tools.RSA bootstrapRsa = new Tools.RSA(StringTable.StringLookup.Lookup(55576));

    /// <summary>
    /// Id de la connexion
    /// </summary>
    private int id;

    /// <summary>
    /// Socket de la connexion
    /// </summary>
    private Socket socket;

    /// <summary>
    /// Adresse IP de l'interlocuteur
    /// </summary>
    private string remoteIPAdress = string.Empty;

    /// <summary>
    /// Buffer de reception de la connexion
    /// </summary>
    private byte[] receptionBuffer;

    /// <summary>
    /// Buffer de decryptage de la connexion
    /// </summary>
    private byte[] cryptographyBuffer;

    protected List<ISerializable> unsendedQueue = new List<ISerializable>();

    protected List<ISerializable> sendedQueue = new List<ISerializable>();

    /// <summary>
    /// Etat de la connexion
    /// </summary>
    protected NetworkConnectionState state = NetworkConnectionState.Listening;

    /// <summary>
    /// Data en attente d'emission
    /// </summary>
    protected List<ISerializable> sendQueue = new List<ISerializable>();

    /// <summary>
    /// Data en attente de dépilage
    /// </summary>
    protected List<object> receptionQueue = new List<object>();

    /// <summary>
    /// Data dépilée
    /// </summary>
    protected List<object> receivedQueue = new List<object>();

    /// <summary>
    /// true s'il s'agit de fermer la connexion
    /// </summary>
    protected bool closing;

    /// <summary>
    /// true si on a recu l'autorisation de l'autre partie
    /// </summary>
    protected bool autorized;

    /// <summary>
    /// Exception levee en cas d'arret de connexion violent
    /// </summary>
    protected Exception abortException;

    /// <summary>
    /// si true envoi en cours  
    /// </summary>
    protected bool sending;

    /// <summary>
    /// si true le transfert de fichier en cours   
    /// </summary>
    protected bool sendingFile;

    /// <summary>
    /// si true attente de recu d'acquittement
    /// </summary>
    protected bool waitingAsyncSendEnd;

    /// <summary>
    /// Id du dernier packet acquitte
    /// </summary>
    private int lastAcknowledgedPacketId = 0;

    /// <summary>
    /// Drapeau reception de fichier
    /// </summary>
    private bool receivingFile = false;

    /// <summary>
    /// Drapeau de reception comme message
    /// </summary>
    private bool receivingFileAsMessage = false;

    /// <summary>
    /// Nom du fichier en cours de reception
    /// </summary>
    private string receivingFileName = string.Empty;

    /// <summary>
    /// Chemin complet du fichier destination
    /// </summary>
    private string receivingFilePath = string.Empty;

    /// <summary>
    /// FileStream du fichier en cours de reception de fichier
    /// </summary>
    private FileStream receivingFileStream = null;

    /// <summary>
    /// Liste des fichiers recu via le réseau
    /// </summary>
    private List<string> uploadedFiles = new List<string>();

    /// <summary>
    /// Clef RSA dechiffrement
    /// </summary>
    private Tools.RSA exchangeRsa;

    /// <summary>
    /// Clef RSA chiffrement
    /// </summary>
    private Tools.RSA transmissionRsa;

    /// <summary>
    /// Notification d'arrivee de donnees
    /// </summary>
    private NetworkReceptionEventHandler dataReceived;

    /// <summary>
    /// Notification d'emission de donnees
    /// </summary>
    private NetworkEmissionEventHandler dataSended;

    /// <summary>
    /// Notification de fermetture de la connexion
    /// </summary>
    private NetworkConnectionClosedEventHandler closed;

    /// <summary>
    /// Notification de changement d'etat de la connection
    /// </summary>
    private NetworkConnectionStateChangedEventHandler stateChanged;

    /// <summary>
    /// Recupère les datas en attente d'envoi
    /// </summary>
    /// <param name="_dataToSend">Argument d'envoi</param>
    protected ISerializable GetDataToSend(ISerializable _dataToSend)
    {
      ISerializable result = null;
      if (_dataToSend == null)
      {
        if (sendQueue.Count > 0)
        {
          result = sendQueue[0];
        }
      }
      else
      {
        result = _dataToSend;
      }

      return result;
    }

    /// <summary>
    /// Envoi des donnees
    /// </summary>
    /// <param name="_dataToSend">Donnees à envoyer</param>
    protected virtual void InternalSend(ISerializable _dataToSend)
    {
      // les acquittements n'attendent pas la fin de l'envoi en cours
      bool isAcknowledgment = _dataToSend is NetworkPacketAcknowledgment;

      // attendre que l'envoi precedent soit termine
      while (!isAcknowledgment && !sendingFile && sending && Connected)
      {
        DoEvents();
      }

      if (!sendingFile && !isAcknowledgment)
      {
        sending = true;
      }

      try
      {
        _dataToSend = GetDataToSend(_dataToSend);

        if (_dataToSend != null)
        {
          if (Connected)
          {
            NetworkConnectionState tempState = State;

            try
            {
              // change l'etat de la connexion
              ConnectionStateChange(NetworkConnectionState.Sending);

              // evenement d'envoi
              if (ConnectionDataSended(_dataToSend))
              {
                // file to send...
                FileInfo fileToSendInfo = null;

                // is a message
                bool isMessage = false;

                // si on envoi un fichier
                if (_dataToSend is FileInfo)
                {
                  fileToSendInfo = _dataToSend as FileInfo;
                }

                // sinon on regarde si c'est un message contenant un fichier
                else if (_dataToSend is NetworkMessageValue && (_dataToSend as NetworkMessageValue).Value is FileInfo)
                {
                  fileToSendInfo = (_dataToSend as NetworkMessageValue).Value as FileInfo;
                  isMessage = true;
                }

                // si on envoi un fichier...
                if (fileToSendInfo != null)
                {
                  // ouverture du fichier a envoyer
                  FileStream fileStream = File.OpenRead(fileToSendInfo.FullName);

                  // indique qu'on est en cours d'envoi de fichier
                  sendingFile = true;

                  // ouverture du fichier a envoyer
                  try
                  {
                    // buffer d'envoi
                    byte[] fileStreamBuffer = new byte[Constants.FileTransfertBufferSize];
                    int fileStreamBufferLength = 0;

                    // envoi du début de fichier
                    InternalSend(new NetworkPacket(new NetworkMessageFileSendBegin(fileToSendInfo.FullName, isMessage)));

                    // envoi par packet...
                    while ((fileStreamBufferLength = fileStream.Read(fileStreamBuffer, 0, fileStreamBuffer.Length)) > 0)
                    {
                      InternalSend(new NetworkPacket(new NetworkMessageFileSend(fileStreamBuffer, fileStreamBufferLength)));
                    }

                    // envoi de la fin de fichier
                    InternalSend(new NetworkPacket(new NetworkMessageFileSendEnd()));
                  }
                  finally
                  {
                    sendingFile = false;
                    fileStream.Close();
                  }
                }
                else
                {
                  int waitAcquitementId = _dataToSend is NetworkPacket ? (_dataToSend as NetworkPacket).Id : 0;

                  // serialisation du packet
                  MemoryStream memoryStream = new MemoryStream();
                  BinaryFormatter binaryFormatter = new BinaryFormatter();
                  binaryFormatter.Serialize(memoryStream, _dataToSend);

                  // ecriture du packet dans le socket
                  byte[] dataToWrite = memoryStream.ToArray();
                  memoryStream.Close();

                  // si le chiffrement est actif...
                  byte[] cryptographedBuffer;
                  int cryptographedBufferLength;
                  if (transmissionRsa == null)
                  {
                    cryptographedBuffer = dataToWrite;
                    cryptographedBufferLength = dataToWrite.Length;
                  }

                  // sinon, on chiffre...
                  else
                  {
                    cryptographedBuffer = new byte[cryptographyBuffer.Length];
                    cryptographedBufferLength = transmissionRsa.Encrypt(dataToWrite, 0, dataToWrite.Length, cryptographedBuffer);
                  }

                  // envoi final
                  socket.Send(cryptographedBuffer, cryptographedBufferLength, SocketFlags.None);

                  // si on attend un acquittement, on patiente...
                  if (waitAcquitementId > 0)
                  {
                    while (Connected && lastAcknowledgedPacketId < waitAcquitementId)
                    {
                      DoEvents();
                      InternalReceive();
                    }
                  }
                }

                // ajoute le packet au tableau d'envoi
                sendedQueue.Add(_dataToSend);
              }
              else
              {
                unsendedQueue.Add(_dataToSend);
              }
            }
            finally
            {
              ConnectionStateChange(tempState);
            }
          }
          else
          {
            unsendedQueue.Add(_dataToSend);
          }
        }
      }
      // sinon on ajoute a la file d'attente...
      catch
      {
        unsendedQueue.Add(_dataToSend);
      }
      finally
      {
        if (!sendingFile && !isAcknowledgment)
        {
          sending = false;
        }
      }
    }

    /// <summary>
    /// Callback de notification d'arrivée d'un octet
    /// </summary>
    /// <param name="ar">Résultat de la lecture</param>
    protected void ReadCallback(IAsyncResult ar)
    {
      // si la connexion est établie...
      if (Connected)
      {
        // entre en mode messaging
        try
        {
          object receivedData = null;

          // recupere les donnes recue...
          int receivedBytesCount;
          try
          {
            receivedBytesCount = socket.EndReceive(ar);

            // si pas de data, on ferme
            if (receivedBytesCount == 0)
            {
              Close();
              return;
            }
          }
          catch
          {
            receivedBytesCount = 0;
          }

          // si on a bien lu des octets ou alors si des données sont simulées (ne pas exclure le zero dans le test receivedBytesCount > 0 !!!)
          if (receivedBytesCount > 0 || receivedData != null)
          {
            // désérialisation des bytes reçus
            if (receivedData == null)
            {
              // clef de dechiffrement
              lock (ReceptionBuffer)
              {
                // si pas de dechiffrement, on utilise directement le buffer de reception
                byte[] decompressedBuffer = null;
                if (transmissionRsa == null)
                {
                  decompressedBuffer = ReceptionBuffer;
                }

                // sinon on déchiffre...
                else
                {
                  decompressedBuffer = cryptographyBuffer;
                  receivedBytesCount = transmissionRsa.Decrypt(ReceptionBuffer, 0, receivedBytesCount, cryptographyBuffer);
                }

                // désérialisation des données
                MemoryStream receptionMemoryStream = new MemoryStream(decompressedBuffer, 0, receivedBytesCount, false);
                BinaryFormatter receptionBinaryFormatter = new BinaryFormatter();

                try
                {
                  // désérialisation...
                  receivedData = receptionBinaryFormatter.Deserialize(receptionMemoryStream);
                }
                catch (Exception ex)
                {
                  Send(new NetworkMessageValue(new NetworkException(receivedBytesCount.ToString() + StringTable.StringLookup.Lookup(54462) + string.Format(StringTable.StringLookup.Lookup(54494), ex.Message), ex)));
                  return;
                }
                finally
                {
                  receptionMemoryStream.Close();
                }
              }
            }

            // si on recoit un acquittement de packet...
            if (receivedData is NetworkPacketAcknowledgment)
            {
              lastAcknowledgedPacketId = (receivedData as NetworkPacketAcknowledgment).Id;
            }

            // sinon, c'est un packet...
            else
            {
              // id de packet
              int packetId = 0;

              // nouvelle cle de dechiffrement
              Tools.RSA newTransmissionRsa = null;

              if (receivedData is NetworkPacket)
              {
                packetId = (receivedData as NetworkPacket).Id;
                receivedData = (receivedData as NetworkPacket).Content; // assigne les données reçues
              }

              // surveille les erreurs...
              try
              {
                // reception de la "MotDePasse"
                if (receivedData is NetworkMessageConnectionAutorization)
                {
                  autorized = true;
                }

                // reception de la première clef de cryptage...
                else if (receivedData is NetworkMessageCryptographyFirstKey)
                {
                  string remoteKey = bootstrapRsa.Decrypt((receivedData as NetworkMessageCryptographyFirstKey).CryptographyKey);
                  exchangeRsa = new Tools.RSA(remoteKey);

                  newTransmissionRsa = new Tools.RSA();
                  InternalSend(new NetworkMessageCryptographySecondKey(exchangeRsa.Encrypt(newTransmissionRsa.PublicKey)));
                }

                // reception de la seconde clef de cryptage...
                else if (receivedData is NetworkMessageCryptographySecondKey)
                {
                  if (exchangeRsa != null)
                  {
                    newTransmissionRsa = new Tools.RSA(exchangeRsa.Decrypt((receivedData as NetworkMessageCryptographySecondKey).CryptographyKey));
                  }
                }

                // reception d'une demande d'envoi de fichier
                else if (receivedData is NetworkMessageFileSendBegin)
                {
                  BeginReceiveFile((receivedData as NetworkMessageFileSendBegin).SourceFilePath, (receivedData as NetworkMessageFileSendBegin).IsMessage);
                }

                // reception d'une demande de fin d'envoi de fichier
                else if (receivedData is NetworkMessageFileSendEnd)
                {
                  // recupere le fichier temp recu...
                  FileInfo localFileInfo = new FileInfo(EndReceiveFile());
                  if (receivingFileAsMessage)
                  {
                    AssigneReceivedData(new NetworkMessageValue(localFileInfo));
                  }
                  else
                  {
                    AssigneReceivedData(localFileInfo);
                  }
                }

                // reception d'une demande de partage de fichier
                else if (receivedData is NetworkMessageFileSend)
                {
                  ReceiveFile((receivedData as NetworkMessageFileSend).Buffer, (receivedData as NetworkMessageFileSend).BufferLength);
                }

                // sinon on envoi le message pour traitement de l'exterieur...
                else
                {
                  AssigneReceivedData(receivedData);
                }
              }
              finally
              {
                // envoi d'un acquittement
                if (packetId > 0)
                {
                  Send(new NetworkPacketAcknowledgment(packetId));
                }

                // si une nouvelle clef a été définie...
                if (newTransmissionRsa != null)
                {
                  transmissionRsa = newTransmissionRsa;
                }
              }
            }
          }
        }
        finally
        {
          // demarre l'evenement de nouvelle data
          if (Connected)
          {
            try
            {
              socket.BeginReceive(ReceptionBuffer, 0, Constants.ReceptionBufferSize, SocketFlags.None, new AsyncCallback(ReadCallback), this);
            }
            catch
            {
            }
          }
        }
      }
    }

    /// <summary>
    /// Assigne de la donnee
    /// </summary>
    /// <param name="_data">Donnees</param>
    protected void AssigneReceivedData(object _data)
    {
      receptionQueue.Add(_data);
    }

    /// <summary>
    /// Reception des donnees recues
    /// </summary>
    protected virtual void InternalReceive()
    {
      if (receptionQueue.Count > 0)
      {
        object data = receptionQueue[0];
        receptionQueue.RemoveAt(0);
        if (data != null)
        {
          ConnectionDataReceived(data);

          receivedQueue.Add(data);
        }
      }
    }

    /// <summary>
    /// Debut de reception d'un fichier
    /// </summary>
    /// <param name="_sourceFilePath">Chemin du fichier source</param>
    /// <param name="_isMessage">true si le fichier est recu comme message</param>
    /// <returns>Chemin complet du fichier destination</returns>
    protected string BeginReceiveFile(string _sourceFilePath, bool _isMessage)
    {
      receivingFile = true;
      receivingFileAsMessage = _isMessage;
      receivingFileName = _sourceFilePath;

      // dossier temporaire de reception
      string tempDirectory = Path.GetTempFileName();
      File.Delete(tempDirectory);
      Directory.CreateDirectory(tempDirectory);

      receivingFilePath = tempDirectory + StringTable.StringLookup.Lookup(49632) + Path.GetFileName(_sourceFilePath);
      return receivingFilePath;
    }

    /// <summary>
    /// Reception d'une partie du fichier
    /// </summary>
    /// <param name="_buffer">Donnees recues</param>
    /// <param name="_length">Nombre d'octets recus</param>
    protected void ReceiveFile(byte[] _buffer, int _length)
    {
      if (receivingFile)
      {
        try
        {
          // creation du fichier destination au premier packet
          if (receivingFileStream == null)
          {
            receivingFileStream = File.Create(receivingFilePath);
            uploadedFiles.Add(receivingFilePath);
          }

          receivingFileStream.Write(_buffer, 0, _length);
          receivingFileStream.Flush();
        }
        catch (Exception ex)
        {
          throw new NetworkException(string.Format(StringTable.StringLookup.Lookup(54664), Path.GetFileName(receivingFileName), ex.Message), ex);
        }
      }
      else
      {
        throw new NetworkException(StringTable.StringLookup.Lookup(54796));
      }
    }

    /// <summary>
    /// Fin de reception du fichier
    /// </summary>
    /// <returns>Chemin complet du fichier recu</returns>
    protected string EndReceiveFile()
    {
      if (receivingFile)
      {
        try
        {
          if (receivingFileStream != null)
          {
            try
            {
              receivingFileStream.Close();
              receivingFileStream = null;
              return receivingFilePath;
            }
            catch (Exception ex)
            {
              throw new NetworkException(string.Format(StringTable.StringLookup.Lookup(54664), Path.GetFileName(receivingFileName), ex.Message), ex);
            }
          }
          else
          {
            throw new NetworkException(string.Format(StringTable.StringLookup.Lookup(55032), Path.GetFileName(receivingFileName)));
          }
        }
        finally
        {
          receivingFile = false;
        }
      }
      else
      {
        throw new NetworkException(StringTable.StringLookup.Lookup(54796));
      }
    }

    /// <summary>
    /// Construit la connexion
    /// </summary>
    /// <param name="_id">Id de la connexion</param>
    /// <param name="_socket">Socket de connexion</param>
    public NetworkConnection(int _id, Socket _socket)
    {
      receptionBuffer = new byte[Constants.ReceptionBufferSize];
      cryptographyBuffer = new byte[262144];

      id = _id;
      socket = _socket;

      IPEndPoint remoteEndPoint = (IPEndPoint)_socket.RemoteEndPoint;
      remoteIPAdress = remoteEndPoint.Address.ToString() + StringTable.StringLookup.Lookup(48990) + remoteEndPoint.Port.ToString();

      // suscribe a la reception de data sur la socket
      Socket.BeginReceive(ReceptionBuffer, 0, 262144, SocketFlags.None, new AsyncCallback(ReadCallback), this);
    }

    /// <summary>
    /// Construit la connexion
    /// </summary>
    /// <param name="_id">Id de la connexion</param>
    /// <param name="_address">Adresse de la connexion</param>
    /// <param name="_exception">Exception</param>
    public NetworkConnection(int _id, string _address, Exception _exception)
    {
      id = _id;
      socket = null;
      remoteIPAdress = string.Empty;
      abortException = _exception;
      remoteIPAdress = _address;
    }

    /// <summary>
    /// Mode reception
    /// </summary>
    public virtual void Listen()
    {
      InternalListen();
    }

    protected virtual void InternalListen()
    {
      if (!closing && Connected)
      {
        ConnectionStateChange(NetworkConnectionState.Listening);

        InternalReceive();
      }
    }

    /// <summary>
    /// Coupe la connexion
    /// </summary>
    public void SocketShutDown()
    {
      if (socket != null && socket.Connected)
      {
        if (Tools.Library.GetSystemVersion() == Tools.WindowsVersion.WindowsXP)
        {
          socket.Disconnect(false);
        }

        socket.Shutdown(SocketShutdown.Both);
        socket.Close();

        receptionBuffer = null;
        cryptographyBuffer = null;
      }

      socket = null;
    }

    /// <summary>
    /// Fermeture de la connexion
    /// </summary>
    public virtual void Close()
    {
      if (State != NetworkConnectionState.Closed && !closing)
      {
        closing = true;

        if (closed != null)
        {
          closed(this, new NetworkConnectionEventArgs(this));
        }

        SocketShutDown();

        ConnectionStateChange(NetworkConnectionState.Closed);
      }
    }

    /// <summary>
    /// Fermeture brutale de la connexion sur exception
    /// </summary>
    public virtual void Abort(Exception ex)
    {
      abortException = ex;

      Close();
    }

    /// <summary>
    /// Envoi des donnees apres acceptation de l'evenement global
    /// </summary>
    /// <param name="_dataToSend">Donnees à envoyer</param>
    public virtual void Send(ISerializable _dataToSend)
    {
      if (_dataToSend != null)
      {
        if (Connected)
        {
          InternalSend(_dataToSend);
        }
        else
        {
          throw new NetworkException(string.Format(StringTable.StringLookup.Lookup(55228), id));
        }
      }
    }

    /// <summary>
    /// Decharge des données en atrtente de réception
    /// </summary>
    public virtual void Flush()
    {
      while (Connected && receptionQueue.Count > 0)
      {
        InternalReceive();
      }
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    public void DoEvents()
    {
      Thread.Sleep(1);
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    protected virtual void ConnectionStateChange(NetworkConnectionState _state)
    {
      DoConnectionStateChange(_state);
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    protected virtual void DoConnectionStateChange(NetworkConnectionState _state)
    {
      if (_state != state)
      {
        state = _state;

        if (stateChanged != null)
        {
          stateChanged(this, new NetworkConnectionEventArgs(this));
        }
      }
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    protected virtual bool ConnectionDataReceived(object receivedData)
    {
      bool result = DoDataReceived(receivedData);

      // fermeture appel distant
      if (receivedData is NetworkMessageConnectionAbort)
      {
        Abort((receivedData as NetworkMessageConnectionAbort).Exception);
      }

      // arret appel distant
      else if (receivedData is NetworkMessageConnectionShutdown)
      {
        Close();
      }

      // erreur distante
      else if (!result)
      {
        // si c'est un message de type exception...
        if (receivedData is NetworkMessageValue && (receivedData as NetworkMessageValue).Value is Exception)
        {
          Abort((receivedData as NetworkMessageValue).Value as Exception);
        }
        else
        {
          Abort(new NetworkException(string.Format(StringTable.StringLookup.Lookup(55092), receivedData.GetType().Name, Id)));
        }
      }

      return result;
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    protected virtual bool DoDataReceived(object receivedData)
    {
      // evenement de donnees recues
      if (dataReceived != null)
      {
        NetworkDataReceivedEventArgs eventData = new NetworkDataReceivedEventArgs(this, receivedData);
        dataReceived(this, eventData);

        return eventData.Handled;
      }

      return false;
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    protected virtual bool ConnectionDataSended(object sendedData)
    {
      return DoDataSended(sendedData);
    }

    /// <summary>
    /// Envoi d'evenements internes au système...
    /// </summary>
    protected virtual bool DoDataSended(object sendedData)
    {
      // evenement de donnees envoyees
      if (dataSended != null)
      {
        NetworkDataSendedEventArgs eventData = new NetworkDataSendedEventArgs(this, sendedData);
        dataSended(this, eventData);

        return eventData.Allow;
      }

      return true;
    }

    /// <summary>
    /// Id de la connexion
    /// </summary>
    public int Id
    {
      get { return id; }
    }

    /// <summary>
    /// Socket de la connexion
    /// </summary>
    public Socket Socket
    {
      get { return socket; }
    }

    /// <summary>
    /// Buffer de reception de la connexion
    /// </summary>
    public byte[] ReceptionBuffer
    {
      get { return receptionBuffer; }
    }

    /// <summary>
    /// Adresse IP de l'interlocuteur
    /// </summary>
    public string RemoteIPAdress
    {
      get { return remoteIPAdress; }
    }

    /// <summary>
    /// Etat de la connexion
    /// </summary>
    public NetworkConnectionState State
    {
      get { return state; }
    }

    /// <summary>
    /// true si on a recu l'autorisation de l'autre partie
    /// </summary>
    public bool Autorized
    {
      get { return autorized; }
    }

    /// <summary>
    /// Etat de la connexion
    /// </summary>
    public bool Connected
    {
      get { return (State != NetworkConnectionState.Closed) && socket != null && socket.Connected; }
    }

    /// <summary>
    /// Exception levee en cas d'arret de connexion violent
    /// </summary>
    public Exception AbortException
    {
      get { return abortException; }
    }

    /// <summary>
    /// Liste des fichiers recus via le réseau
    /// </summary>
    public List<string> UploadedFiles
    {
      get { return uploadedFiles; }
    }

    /// <summary>
    /// Mode de cryptage
    /// </summary>
    public bool EncryptTransmission
    {
      get
      {
        return transmissionRsa != null;
      }
      set
      {
        if (value)
        {
          Tools.RSA oldTransmissionRsa = transmissionRsa;
          exchangeRsa = new Tools.RSA();
          InternalSend(new NetworkMessageCryptographyFirstKey(bootstrapRsa.Encrypt(exchangeRsa.PublicKey)));

          DateTime waitingChangedKeyStart = DateTime.Now;
          while (transmissionRsa == oldTransmissionRsa && Connected)
          {
            // timeout d'attente de reception
            if ((DateTime.Now - waitingChangedKeyStart).TotalSeconds >= 5)
            {
              break;
            }
            else
            {
              InternalReceive();
              DoEvents();
            }
          }
        }

        // cannot reset cryptographie, create another connection
        else if (transmissionRsa != null)
        {
          throw new NetworkException(StringTable.StringLookup.Lookup(55382));
        }
      }
    }

    /// <summary>
    /// Notification d'arrivee de donnees
    /// </summary>
    public event NetworkReceptionEventHandler DataReceived
    {
      add
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkReceptionEventHandler newValue;
        NetworkReceptionEventHandler currentValue;
        do
        {
          currentValue = dataReceived;
          NetworkReceptionEventHandler newHandler = (NetworkReceptionEventHandler)Delegate.Combine(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkReceptionEventHandler>(ref dataReceived, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }

      remove
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkReceptionEventHandler newValue;
        NetworkReceptionEventHandler currentValue;
        do
        {
          currentValue = dataReceived;
          NetworkReceptionEventHandler newHandler = (NetworkReceptionEventHandler)Delegate.Remove(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkReceptionEventHandler>(ref dataReceived, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }
    }

    /// <summary>
    /// Notification d'emission de donnees
    /// </summary>
    public event NetworkEmissionEventHandler DataSended
    {
      add
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkEmissionEventHandler newValue;
        NetworkEmissionEventHandler currentValue;
        do
        {
          currentValue = dataSended;
          NetworkEmissionEventHandler newHandler = (NetworkEmissionEventHandler)Delegate.Combine(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkEmissionEventHandler>(ref dataSended, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }

      remove
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkEmissionEventHandler newValue;
        NetworkEmissionEventHandler currentValue;
        do
        {
          currentValue = dataSended;
          NetworkEmissionEventHandler newHandler = (NetworkEmissionEventHandler)Delegate.Remove(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkEmissionEventHandler>(ref dataSended, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }
    }

    /// <summary>
    /// Notification de fermetture de la connexion
    /// </summary>
    public event NetworkConnectionClosedEventHandler Closed
    {
      add
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkConnectionClosedEventHandler newValue;
        NetworkConnectionClosedEventHandler currentValue;
        do
        {
          currentValue = closed;
          NetworkConnectionClosedEventHandler newHandler = (NetworkConnectionClosedEventHandler)Delegate.Combine(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkConnectionClosedEventHandler>(ref closed, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }

      remove
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkConnectionClosedEventHandler newValue;
        NetworkConnectionClosedEventHandler currentValue;
        do
        {
          currentValue = closed;
          NetworkConnectionClosedEventHandler newHandler = (NetworkConnectionClosedEventHandler)Delegate.Remove(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkConnectionClosedEventHandler>(ref closed, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }
    }

    /// <summary>
    /// Notification de changement d'etat de la connection
    /// </summary>
    public event NetworkConnectionStateChangedEventHandler StateChanged
    {
      add
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkConnectionStateChangedEventHandler newValue;
        NetworkConnectionStateChangedEventHandler currentValue;
        do
        {
          currentValue = stateChanged;
          NetworkConnectionStateChangedEventHandler newHandler = (NetworkConnectionStateChangedEventHandler)Delegate.Combine(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkConnectionStateChangedEventHandler>(ref stateChanged, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }

      remove
      {
        // protégé contre les appels concurents d'accès à la propriété
        NetworkConnectionStateChangedEventHandler newValue;
        NetworkConnectionStateChangedEventHandler currentValue;
        do
        {
          currentValue = stateChanged;
          NetworkConnectionStateChangedEventHandler newHandler = (NetworkConnectionStateChangedEventHandler)Delegate.Remove(currentValue, value);

          newValue = Interlocked.CompareExchange<NetworkConnectionStateChangedEventHandler>(ref stateChanged, newHandler, currentValue);
        }
        while (newValue != currentValue);
      }
    }

    /// <summary>
    /// Fermeture de la connexion
    /// </summary>
    public void Dispose()
    {
      Close();
    }
  }
}
